/*
 * Lets an orchestration obtain its locals and facade implementations without naming them: each is
 * found by a naming convention, built by reflection through a constructor taking the shared
 * SpcfDataContainer, and cached on this instance under the interface's full name. DataContainer
 * must be assigned before either lookup, or an SpcfMicroOrchestrationInitException is thrown.
 * Later lookups for the same interface return the cached object, so callers share one
 * implementation per orchestration instance. The four phase hooks are defaults that succeed or do
 * nothing until a subclass overrides them.
 */
using System;
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Reflect;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.SubsystemSpecific.Orchestration;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	/// <summary>
	/// Resolves locals and facade implementations by naming convention and caches one instance per
	/// interface.
	/// </summary>
	public abstract class SpcfOrchestrationBase : ISpcfOrchestration
	{
		/// <summary>
		/// Created on the first cache write; keyed by interface full name.
		/// </summary>
		private SpcfMap<string, object> mImplementationCache;
		internal SpcfDataContainer mDataContainer;

		public SpcfOrchestrationBase()
		{
		}

		#region helper methods

		/// <summary>
		/// Called only after a cache miss in GetLocals or GetFacade, so those paths never add a key
		/// twice.
		/// </summary>
		private void CacheImplClassInstance(string nameOfInstance, object instanceOfGenerated) {
			if (mImplementationCache == null) {
				SpcfFactory spcFactory = SpcfFactory.Instance;
				mImplementationCache = spcFactory.CreateHashMap<string, object>();
			}
			mImplementationCache.Add(nameOfInstance, instanceOfGenerated);
		}

		/// <summary>
		/// Returns null both before anything is cached and for unknown names; callers treat either
		/// as a miss.
		/// </summary>
		private object GetImplClassInstanceFromCache(string nameOfInstance) {

			if (mImplementationCache == null) {
				return null;
			}
			object locals = mImplementationCache.GetItem(nameOfInstance);
			return locals;
		}

		#endregion

		#region ISpcfOrchestration implementation

		public virtual T GetLocals<T>(Type localsInterface)
		{
			SpcfParamValidator.CheckIsNotNull(localsInterface, "interfaceClass");

			if (mDataContainer == null) {
				string message = "No SpcfDataContainer set by runtime";
				throw new SpcfMicroOrchestrationInitException(message);
			}

			SpcfClass interfaceClazz = SpcfClass.CreateInstance(localsInterface);
			string interfaceSimpleName = interfaceClazz.SimpleName;

			// Cache key is the interface's full name, so interfaces with the same simple name in
			// different namespaces keep their own entries.
			T locals =  (T)GetImplClassInstanceFromCache(localsInterface.FullName);
			if (locals != null) {
				return locals;
			}

			string localsSimpleName = interfaceSimpleName;
			string implPackageName = interfaceClazz.PackageName;

			if (localsSimpleName.StartsWith("I")) {
				localsSimpleName = localsSimpleName.Substring(1);
			}

			string implClassName = null;
			if (implPackageName != null) {
				implClassName = implPackageName + "." + localsSimpleName + "Impl";
			} else {
				implClassName = localsSimpleName + "Impl";
			}

			string implAssemblyName = null;
			string callingClassAssembly = SpcfClass.GetTypeAssemblyQualifiedName(this.GetType());
			if (callingClassAssembly.Length > 0) { 
				
				// An assembly-qualified name reads "Type, Assembly, Version=..., ..."; keeping
				// everything after the first comma leaves the assembly part, leading space
				// included. With no comma, IndexOf gives -1, the +1 makes it 0, and the whole
				// string is kept.
				int separator = callingClassAssembly.IndexOf(',') + 1; // +1 skips the comma
				implAssemblyName = callingClassAssembly.Substring(separator);
			}

			string implAssemblyQualifiedName = SpcfClass.PortableRepresentation(implClassName, implAssemblyName);

			Type implClassType = SpcfClass.GetType(implAssemblyQualifiedName);

			Type[] argTypes = new Type[] { typeof(SpcfDataContainer) };
			object[] argValues = new object[] { this.mDataContainer };

			// The implementation needs a constructor taking one SpcfDataContainer; it receives
			// this orchestration's container.
			locals = (T)SpcfClass.CreateInstanceFromType(implClassType, argValues, argTypes);

			CacheImplClassInstance(localsInterface.FullName, locals);

			return locals;
		}

		/// <summary>
		/// Unlike GetLocals, the implementation name comes from a class found on this
		/// orchestration, not from the interface: for IOrderFacade, an annotated class such as
		/// OrderFacade that implements an interface with that simple name leads to OrderFacadeImpl
		/// in OrderFacade's package.
		/// </summary>
		public virtual T GetFacade<T>(Type facadeInterface)
		{
			SpcfParamValidator.CheckIsNotNull(facadeInterface, "facadeInterface");

			if (mDataContainer == null) {
				string message = "No SpcfDataContainer set by runtime";
				throw new SpcfMicroOrchestrationInitException(message);
			}

			SpcfClass facadeClazz = SpcfClass.CreateInstance(facadeInterface);
			string facadeSimpleName = facadeClazz.SimpleName;

			T facadeImpl =  (T)GetImplClassInstanceFromCache(facadeInterface.FullName);
			if (facadeImpl != null) {
				return facadeImpl;
			}

			// Get a list of all the inner classes of the class that calls this method.
			Type caller = this.GetType();
			Type[] innerTypes = SpcfMoReflection.GetClasses(caller);

			// Check the InnerTypes for the facade class that implements the interface.
			SpcfClass targetFacadeClass = null;

			// The break leaves only the inner loop, so the scan goes on and a later matching class
			// replaces an earlier one. Matching uses simple names, while the cache uses the full
			// name.
			for (int i = 0; i < innerTypes.Length; i++) {
				
				Type type = innerTypes[i];
				SpcfClass checkFacadeClass = SpcfClass.CreateInstance(type);
				SpcfAnnotation facadeAnnotation = checkFacadeClass.GetAnnotation(typeof(Facade));

				// FacadeCollection is consulted only when the type has no Facade annotation.
				if (facadeAnnotation == null) {
					facadeAnnotation = checkFacadeClass.GetAnnotation(typeof(FacadeCollection));
				}

				if (facadeAnnotation != null) {

					foreach (SpcfClass otherInterfaceClass in checkFacadeClass.Interfaces) {
						
						string otherInterfaceName = otherInterfaceClass.SimpleName;

						if (facadeSimpleName.Equals(otherInterfaceName)) {

							targetFacadeClass = checkFacadeClass;
							break;

						}
					}
				}
	
			} // End of for loop to find the correct Facade class.

			// With no match nothing is cached, so a later call searches again.
			if (targetFacadeClass == null) {
				string s = "No class declared in HMO that implements " + facadeSimpleName;
				throw new SpcfMicroOrchestrationInitException(s); 
			}
			
			string implSimpleName = targetFacadeClass.SimpleName;
			
			string implPackageName = targetFacadeClass.PackageName;

			
			string implClassName = null;
			if (implPackageName != null) {
				implClassName = implPackageName + "." + implSimpleName + "Impl";
			} else {
				implClassName = implSimpleName + "Impl";
			}
			
			string implAssemblyName = null;
			string callingClassAssembly = SpcfClass.GetTypeAssemblyQualifiedName(this.GetType());
			// The assembly is taken as in GetLocals, from this orchestration's runtime type rather
			// than from the facade class.
			if (callingClassAssembly.Length > 0) { 
				
				int separator = callingClassAssembly.IndexOf(',') + 1; // +1 skips the comma
				implAssemblyName = callingClassAssembly.Substring(separator);
			}
			
			string implAssemblyQualifiedName = SpcfClass.PortableRepresentation(implClassName, implAssemblyName);
			
			Type implClassType = SpcfClass.GetType(implAssemblyQualifiedName);
			
			Type[] argTypes = new Type[] { typeof(SpcfDataContainer) };
			object[] argValues = new object[] { this.mDataContainer };
			
			facadeImpl = (T)SpcfClass.CreateInstanceFromType(implClassType, argValues, argTypes);

			CacheImplClassInstance(facadeInterface.FullName, facadeImpl);
			
			return facadeImpl;
		}

		/// <summary>
		/// Both validation phases report Succeeded and the execution phases do nothing, so a
		/// subclass overrides only the phases it uses.
		/// </summary>
		public virtual SpcfMicroOrchestrationAtomReturnEnum OnPreValidate(ISpcfMicroOrchestrationServices services)
		{
			return SpcfMicroOrchestrationAtomReturnEnum.Succeeded;
		}

		public virtual SpcfMicroOrchestrationAtomReturnEnum OnValidate(ISpcfMicroOrchestrationServices services)
		{
			return SpcfMicroOrchestrationAtomReturnEnum.Succeeded;
		}

		public virtual void OnExecute(ISpcfMicroOrchestrationServices services)
		{
		}

		public virtual void OnPostExecute(ISpcfMicroOrchestrationServices services)
		{	  			
		}
		
		#endregion // ISpcfOrchestration implementation

		#region Accessors and Mutators

		// User provided code should have limited access.
		internal virtual SpcfDataContainer DataContainer
		{
			// Write-only; sets the container that GetLocals and GetFacade require and pass to each
			// implementation they build.
			set
			{
				this.mDataContainer = value;
			}
		}

		#endregion
	}

}
