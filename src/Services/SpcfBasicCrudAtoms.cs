using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	/// <summary>
	/// The plain data access that runs where no CRUD specialization replaces it: the entity goes to
	/// the entity service, and what create and update give back is left as data item "Entity".
	/// </summary>
	public class SpcfBasicCrudAtoms
	{
		public virtual void BasicEntityCreate(SpcfMicroOrchestrationServices services, SpcfEntity entity)
		{
			services.SetDataItem("Entity", services.EntityService.Create(entity));
		}

		public virtual void BasicEntityUpdate(SpcfMicroOrchestrationServices services, SpcfEntity entity)
		{
			services.SetDataItem("Entity", services.EntityService.Update(entity));
		}

		public virtual void BasicEntityDelete(SpcfMicroOrchestrationServices services, SpcfEntity entity)
		{
			services.EntityService.Delete(entity);
		}
	}
}
