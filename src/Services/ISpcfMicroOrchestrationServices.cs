using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Net;
using Intuit.Spc.Foundations.Subsystem.DataAccess.EntityServices;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    using ISpcfEntityService = Intuit.Spc.Foundations.Subsystem.DataAccess.EntityServices.ISpcfEntityService;
    using SpcfUrl = Intuit.Spc.Foundations.Portability.Net.SpcfUrl;
    using SpcfValidationErrorDetail = Intuit.Spc.Foundations.Portability.SpcfValidationErrorDetail;
    using SpcfValidationErrorDetailField = Intuit.Spc.Foundations.Portability.SpcfValidationErrorDetailField;

    /// <summary>
    /// <para>
    /// <code>ISpcfMicroOrchestrationServices</code> declares all
    ///  methods that micro orchestration services your elements implemenetation ( eg. SpcfAtomClass ),
    ///  through. 
    /// </para>
    /// </summary>
    public interface ISpcfMicroOrchestrationServices
    {
        #region Micro Orchestration Validation Exception Related Services
        /// <summary>
        /// Add a Exception detail item to this exception
        /// </summary>
        /// <param name="categoryResourceId">Valid resource ID into SpcfMicroOrchestration global resture file</param>
        /// <param name="helpContextResourceId">Valid resource ID into SpcfMicroOrchestration global resture file</param>
        /// <param name="helpResourceId">Valid resource ID into SpcfMicroOrchestration global resture file</param>
        /// <param name="helpUrl">Valid URL that further defines this issue</param>
        /// <param name="problemMessageResourceId">Valid resource ID into SpcfMicroOrchestration global resture file</param>
        /// <param name="severityResourceId">Valid resource ID into SpcfMicroOrchestration global resture file</param>
        /// <param name="solutionResourceId">Valid resource ID into SpcfMicroOrchestration global resture file</param>
        /// <param name="supportResourceId">Valid resource ID into SpcfMicroOrchestration global resture file</param>
        /// <param name="detailFields">List of Validation Error Detail Fields</param>
        /// <returns>SpcfValidationErrorDetail</returns>
        SpcfValidationErrorDetail AddValidationErrorDetail( System.String categoryResourceId,
                                                            System.String helpContextResourceId,
                                                            System.String helpResourceId,
                                                            SpcfUrl helpUrl,
                                                            System.String problemMessageResourceId,
                                                            System.String severityResourceId,
                                                            System.String solutionResourceId,
                                                            System.String supportResourceId,
                                                            SpcfList< SpcfValidationErrorDetailField > detailFields );


        /// <summary>
        /// Add a Exception detail item to this exception
        /// </summary>
        /// <param name="categoryResourceId">Valid resource ID into a valid resource bundle file</param>
        /// <param name="helpContextResourceId">Valid resource ID into a valid resource bundle file</param>
        /// <param name="helpResourceId">Valid resource ID into a valid resource bundle file</param>
        /// <param name="helpUrl">Valid URL that further defines this issue</param>
        /// <param name="problemMessageResourceId">Valid resource ID into a valid resource bundle file</param>
        /// <param name="severityResourceId">Valid resource ID into a valid resource bundle file</param>
        /// <param name="solutionResourceId">Valid resource ID into a valid resource bundle file</param>
        /// <param name="supportResourceId">Valid resource ID into a valid resource bundle file</param>
        /// <param name="detailFields">List of Validation Error Detail Fields</param>
        /// <param name="resourceBaseName">base name of the named resource defined in the three resource id's</param>
        /// <param name="resourceAssemblyName">Assembly where resource named resource exists</param>
        /// <returns>SpcfValidationErrorDetail</returns>
        SpcfValidationErrorDetail AddValidationErrorDetail( System.String categoryResourceId,
                                                            System.String helpContextResourceId,
                                                            System.String helpResourceId,
                                                            SpcfUrl helpUrl,
                                                            System.String problemMessageResourceId,
                                                            System.String severityResourceId,
                                                            System.String solutionResourceId,
                                                            System.String supportResourceId,
                                                            SpcfList< SpcfValidationErrorDetailField > detailFields,
                                                            System.String resourceBaseName,
                                                            System.String resourceAssemblyName );


        /// <summary>
        /// Adds a SpcfValidationErrorDetail to the list of errors for this exception
        /// </summary>
        /// <param name="errorDetail">SpcfValidationErrorDetail to add to this exception</param>
        /// <returns>SpcfValidationErrorDetail</returns>
        SpcfValidationErrorDetail AddValidationErrorDetail( SpcfValidationErrorDetail errorDetail );


        /// <summary>
        /// Adds a SpcfValidationErrorDetail to the list of errors for this exception
        /// </summary>
        /// <param name="errorDetail">SpcfValidationErrorDetail to add to this exception</param>
        /// <param name="resourceBaseName">base name of the resource defined in the errorDetail</param>
        /// <param name="resourceAssemblyName">Assembly where the resource defined in the errorDetail exists</param>
        /// <returns>SpcfValidationErrorDetail</returns>
        SpcfValidationErrorDetail AddValidationErrorDetail( SpcfValidationErrorDetail errorDetail,
                                                            System.String resourceBaseName,
                                                            System.String resourceAssemblyName );

        #endregion

        #region Micro Orchestration Data Item Services

        /// <summary>
        /// <para>Returns a data item from Micro-Orchestrations DataContainer</para>
        /// </summary>
        /// <param name="name"><para>Name of the data item representing an entity</para></param>
        /// <returns>
        /// <para> an ISpcfEntity</para>
        /// </returns>
        object GetDataItem( string name );


        /// <summary>
        /// <para>Sets a data item in Micro-Orchestrations DataContainer</para>
        /// </summary>
        /// <param name="name">Name of the data item representing an entity</param>
        /// <param name="item">an entity value</param>
        void SetDataItem( System.String name, object item );


        /// <summary>
        /// <para>Sets a calculated property of the Entity passed to this method</para>
        /// </summary>
        /// <param name="item">an entity value

        /// </param>
        object SetCalculatedPropertyValue( System.Object item );


        /// <summary>
        /// <para>Get the remote and local ESL entity services</para>
        /// </summary>
        ISpcfEntityService EntityService { get; set; }

        #endregion
    }
}
