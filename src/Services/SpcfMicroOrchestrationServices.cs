/*
 * Gives orchestration atoms one object through which to read and write named data items, record
 * validation error details and reach the entity service. Data item calls and both validation paths
 * go to the SpcfDataContainer given at construction, so what an atom stores here can be read back
 * from that container by the code that passed it in. Validation details build up in the
 * container's status list: each add reads the list, creates it when absent, appends, and sets it
 * back. The entity service comes from the component factory under "EntityService" at construction
 * and can be replaced through its property.
 */
using System;
using Intuit.Spc.Foundations.Component.Factory;
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Resources;
using Intuit.Spc.Foundations.Subsystem.DataAccess.EntityServices;
using Intuit.Spc.Foundations.Portability.Net;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	/// <summary>
	/// <para>SpcfOrchestrationServices provides access to many SPC framework services.</para>
	/// 
	/// <para>Orchestration atom classes have access to SpcfOrchestrationServices as
	/// a method parameter they must implement in order to participate in the
	/// orchestration framework. SpcfOrchestrationServices allows atom logic to access
	/// core SPC framework services.</para>
	/// </summary>
	public class SpcfMicroOrchestrationServices : ISpcfMicroOrchestrationServices
	{

		/// <summary>
		/// Container shared with the code that built this object; the data item, validation and
		/// value methods all read it.
		/// </summary>
		SpcfDataContainer mDataContainer;
		ISpcfEntityService mEntityService;

		#region Construction

		/// <summary>
		/// Sets only the entity service; the data container stays null, and every data item and
		/// validation method dereferences it.
		/// </summary>
		public SpcfMicroOrchestrationServices()
		{
			mEntityService = SpcfComponentFactory.Instance.GetComponent<ISpcfEntityService>("EntityService");
		}

		/// <summary>
		/// Checks the container with SpcfParamValidator before the entity service is looked up.
		/// </summary>
		public SpcfMicroOrchestrationServices(SpcfDataContainer dataContainer)
		{
			this.mDataContainer = dataContainer;
			SpcfParamValidator.CheckIsNotNull(mDataContainer, "dataContainer");
			mEntityService = SpcfComponentFactory.Instance.GetComponent<ISpcfEntityService>("EntityService");
		}

		#endregion // Construction

		#region Data Item Management

		/// <summary>
		/// Reads and writes pass through to the container unchanged, under the names atoms and
		/// orchestration code share, such as "Entity".
		/// </summary>
		public virtual object GetDataItem(string name)
		{
			return mDataContainer.GetDataItem(name);
		}

		public virtual void SetDataItem(string name, object item)
		{
			mDataContainer.SetDataItem(name, item);
		}

		#endregion // Data Item Management

		#region Validation Error Details

		/// <summary>
		/// Copies each argument onto a new detail, storing the resource ids themselves as the
		/// message strings, then records it with no localization, so the stored text is exactly the
		/// ids given.
		/// </summary>
		public virtual SpcfValidationErrorDetail AddValidationErrorDetail(string categoryResourceId, string helpContextResourceId, string helpResourceId, SpcfUrl helpUrl, string problemResourceId, string severityResourceId, string solutionResourceId, string supportResourceId, SpcfList<SpcfValidationErrorDetailField> detailFields)
		{
			
			SpcfValidationErrorDetail errorDetail = new SpcfValidationErrorDetail();
			errorDetail.Category = categoryResourceId;
			errorDetail.HelpContext = helpContextResourceId;
			errorDetail.HelpId = helpResourceId;
			errorDetail.HelpURL = helpUrl;
			errorDetail.ProblemMessage = problemResourceId;
			errorDetail.Severity = severityResourceId;
			errorDetail.SolutionMessage = solutionResourceId;
			errorDetail.SupportMessage = supportResourceId;
			errorDetail.ValidationErrorDetailFieldList = detailFields;

			return AddValidationErrorDetail(errorDetail);
		}
	
		/// <summary>
		/// Same copying as the overload without resource names, but hands the detail to the
		/// localizing overload, which swaps each id for the text found in the named resource
		/// bundle.
		/// </summary>
		public virtual SpcfValidationErrorDetail AddValidationErrorDetail(string categoryResourceId, string helpContextResourceId, string helpResourceId, SpcfUrl helpUrl, string problemResourceId, string severityResourceId, string solutionResourceId, string supportResourceId, SpcfList<SpcfValidationErrorDetailField> detailFields, string resourceBaseName, string resourceAssemblyName)
		{

			SpcfValidationErrorDetail errorDetail = new SpcfValidationErrorDetail();
			errorDetail.Category = categoryResourceId;
			errorDetail.HelpContext = helpContextResourceId;
			errorDetail.HelpId = helpResourceId;
			errorDetail.HelpURL = helpUrl;
			errorDetail.ProblemMessage = problemResourceId;
			errorDetail.Severity = severityResourceId;
			errorDetail.SolutionMessage = solutionResourceId;
			errorDetail.SupportMessage = supportResourceId;
			errorDetail.ValidationErrorDetailFieldList = detailFields;

			return AddValidationErrorDetail(errorDetail, resourceBaseName, resourceAssemblyName);
		}

		/// <summary>
		/// Appends to the status's detail list, creating an empty list on first use; setting the
		/// list back on the status is what makes a newly created list visible there. Nothing checks
		/// for duplicates, so adding one detail twice records it twice.
		/// </summary>
		public virtual SpcfValidationErrorDetail AddValidationErrorDetail(SpcfValidationErrorDetail errorDetail)
		{
			ISpcfStatus status = mDataContainer.ISpcfStatus;

			// Get the existing list out of the status
			SpcfList<SpcfValidationErrorDetail> errorDetails = status.ValidationErrorDetailList;

			if (errorDetails == null) {
				errorDetails = SpcfArrayList<object>.CreateInstance<SpcfValidationErrorDetail>();					
			}

			errorDetails.Add(errorDetail);

			// Put the list back into the status
			status.SetValidationErrorDetailList(errorDetails);

			return errorDetail;
		}

		/// <summary>
		/// Records the detail first and localizes it afterwards; with a null resourceBaseName no
		/// lookup happens and it behaves like the single-argument overload. The returned detail
		/// carries whatever strings were localized.
		/// </summary>
		public virtual SpcfValidationErrorDetail AddValidationErrorDetail(SpcfValidationErrorDetail errorDetail, string resourceBaseName, string resourceAssemblyName)
		{

			ISpcfStatus status = mDataContainer.ISpcfStatus;

			// Get the existing list out of the status
			SpcfList<SpcfValidationErrorDetail> errorDetails = status.ValidationErrorDetailList;

			if (errorDetails == null) {
				errorDetails = SpcfArrayList<object>.CreateInstance<SpcfValidationErrorDetail>();					
			}

			errorDetails.Add(errorDetail);

			// Render the messages w/ the given resource bundle.
			if (resourceBaseName != null) {

				// Heisenbug fix for resource manager when base name has version and public key info
				string cleanClassName = SpcfPortabilityResolver.TranslateTypeFullName(resourceBaseName);

				// The lookups run in a fixed order, so if SpcfMissingResourceException is raised
				// part way, strings already replaced keep their localized text and the rest keep
				// their ids; the detail was added before this block and stays in the list either
				// way.
				try {
					SpcfResourceManager resources = SpcfResourceManager.CreateInstance(cleanClassName, resourceAssemblyName);

					// Fill in the Atom Level message strings with resources
					string localized = resources.GetString(errorDetail.Category);
					// When a lookup returns null the id is kept; the same rule holds for every
					// string below.
					if (localized != null) {
						errorDetail.Category = localized;
					}

					localized = resources.GetString(errorDetail.HelpContext);
					if (localized != null) {
						errorDetail.HelpContext = localized;
					}

					localized = resources.GetString(errorDetail.HelpId);
					if (localized != null) {
						errorDetail.HelpId = localized;
					}

					localized = resources.GetString(errorDetail.ProblemMessage);
					if (localized != null) {
						errorDetail.ProblemMessage = localized;
					}

					localized = resources.GetString(errorDetail.Severity);
					if (localized != null) {
						errorDetail.Severity = localized;
					}

					localized = resources.GetString(errorDetail.SolutionMessage);
					if (localized != null) {
						errorDetail.SolutionMessage = localized;
					}

					localized = resources.GetString(errorDetail.SupportMessage);
					if (localized != null) {
						errorDetail.SupportMessage = localized;
					}

					// Fill in the Atom Level message strings with resources
					SpcfList<SpcfValidationErrorDetailField> fieldList = errorDetail.ValidationErrorDetailFieldList ?? new SpcfList<SpcfValidationErrorDetailField>();
					// A null field list was swapped for a new list above, so details without
					// fields just skip this loop; each field's context attribute, id and name are
					// localized in place.
					foreach (SpcfValidationErrorDetailField field in fieldList) {
					
						localized = resources.GetString(field.ContextAttribute); 
						if (localized != null) {
							field.ContextAttribute = localized;
						}

						localized = resources.GetString(field.ContextId);
						if (localized != null) {
							field.ContextId = localized;
						}

						localized = resources.GetString(field.ContextName);
						if (localized != null) {
							field.ContextName = localized;
						}
					}
				} catch (SpcfMissingResourceException) {
					// Missing resources leave the resource ids in place
				}
			}

			// Put the list back into the status
			status.SetValidationErrorDetailList(errorDetails);

			return errorDetail;
		}
		#endregion // Validation Error Details

		#region Accessors and Mutators

		/// <summary>
		/// Replacing the service affects only this instance; both constructors fill it from the
		/// component factory.
		/// </summary>
		public virtual ISpcfEntityService EntityService 
		{
			get
			{
				return mEntityService;
			}

			set
			{ 
				mEntityService = value;
			}
		}

		#endregion // Accessors and Mutators

		#region Obsolete methods

		/// <summary>
		/// Stores the item under "Value", the name MO_VALUE_NAME holds, and returns it unchanged.
		/// </summary>
		public virtual object SetCalculatedPropertyValue(object item) 
		{
			this.mDataContainer.SetDataItem("Value", item);
			return item;
		}

		#endregion
	}
}
