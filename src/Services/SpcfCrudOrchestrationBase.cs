/*
 * Gives a CRUD orchestration typed read access to the entity that the shared data container holds
 * under "Entity", cast to E on each read.
 */
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	public abstract class SpcfCrudOrchestrationBase<E> : SpcfOrchestrationBase
    {
        #region Construction

		public SpcfCrudOrchestrationBase() : base() {
		}

		#endregion // Construction

		#region Accessors and Mutators

		public virtual E Entity 
	    {
			get
			{ 
				// Retrieve the normal entity
				return (E)mDataContainer.GetDataItem("Entity");
			}

		}
		#endregion Accessors and Mutators

	}
}
