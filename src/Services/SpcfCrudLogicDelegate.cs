using System;
using Intuit.Spc.Foundations.Component.Factory;
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;
using Intuit.Spc.Foundations.Subsystem.Repository;

/// <summary>
/// Title: SpcfCrudLogicDelegate
/// Summary: The delegate that specialized CRUD is in the way that CRUD delegates must
/// </summary>
namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	/// <summary>
	/// Runs CRUD per entity: custom orchestrations for the type's lineage run first, and basic data
	/// access runs unless the second lineage level is specialized.
	/// </summary>
	public class SpcfCrudLogicDelegate : ISpcfCrudDelegate
	{

		private SpcfBasicCrudAtoms mBasicCrudAtoms;
		private SpcfDataContainer mDataContainer;
		private SpcfMicroOrchestrationServices mOrchestrationServices;

		#region Construction

		public SpcfCrudLogicDelegate() 
		{
			mBasicCrudAtoms = new SpcfBasicCrudAtoms();
			mDataContainer = new SpcfDataContainer();
			mOrchestrationServices = new SpcfMicroOrchestrationServices(mDataContainer);
		}

		#endregion // Construction

		#region SpcfCrudDelegate implementation

		public virtual SpcfEntity[] Create(SpcfEntity[] entities)
		{
			// Get the MO Broker to find out what crudLogic is specified
			SpcfMicroOrchestration mo = SpcfComponentFactory.Instance.GetComponent<SpcfMicroOrchestration>("MicroOrchestration");
			// A null array throws here; an empty array returns an empty result.
			int numEntities = entities.Length;

			// this is the return value
			SpcfEntity[] crudEntities = new SpcfEntity[numEntities];

			for (int i = 0; i < numEntities; i++)
			{
				SpcfEntity entity = entities[i];

				SpcfCrudLogicCommand command = new SpcfCrudLogicCommand();
				
				SpcfAbstractEntityType type = entity.EntityInfo.InstanceDefinition;
				string entityType = type.TypeString;
				ISpcfDataList<SpcfAbstractEntityType> lineage = type.InheritancePath;
				// Iterates root first, so x counts depth: x == 1 is the root and x == 2 the next
				// type down.
				ISpcfIterator<SpcfAbstractEntityType> rootFirst = ((ISpcfUnmodifiableDataList<SpcfAbstractEntityType>)lineage).Iterator;

				bool specializedLeaf = false;
				bool hasSpecializations = false;
				string specializedAction = "create";

				// Only a match at x == 2 suppresses basic create; matches at other depths only add
				// to the closure.
				int x = 1;
				// Walk the lineage for Specializations based on crudLogic
				// The entity type has DataAccessBasicMethods by default
				while (rootFirst.HasNext()) {

					SpcfAbstractEntityType lineageType = rootFirst.Next();

					string lineageTypeName = lineageType.TypeString;
					
					bool specializationFound = mo.HasCrudMicroOrchestration(lineageTypeName, specializedAction);
					if (specializationFound) {
						command.SpecializationClosureMember = lineageTypeName;
						if (x == 2) {
							// A specialization at this level of the lineage replaces the basic CRUD
							specializedLeaf = true;
						}
					}
					hasSpecializations |= specializationFound;
					++x;

				} // End of loop through bases

				if (hasSpecializations) {

					command.Action = specializedAction;
					command.EntityTypeString = entityType;
					command.CrudLogicCommandEntity = entity;
					SpcfMutableBoolean setSpecialized = new SpcfMutableBoolean();
					// Starts false; the orchestration sets it to true to hand back its entity as
					// the result.
					setSpecialized.Value = false;
					command.CrudSpecializationLeaf = setSpecialized;
					command.Execute();
					setSpecialized = command.CrudSpecializationLeaf;

					// When the flag stays false the slot stays null unless the basic path below
					// fills it.
					if (setSpecialized.Value) {
						entity = command.CrudLogicCommandEntity;
						crudEntities[i] = entity;
					}
				}

				// Basic create runs even after a specialization unless it was at depth 2, and then
				// overwrites the slot from the shared data container.
				if (!specializedLeaf) {
					mBasicCrudAtoms.BasicEntityCreate(mOrchestrationServices, entity);

					// The data container is shared across iterations, so this must be read right
					// after each basic call.
					SpcfEntity crudEntity = (SpcfEntity)mDataContainer.GetDataItem("Entity");
					crudEntities[i] = crudEntity;
				}

			}

			return crudEntities;
		}

		public virtual SpcfEntity[] Update(SpcfEntity[] entities)
		{
			// Get the MO Broker to find out what crudLogic is specified
			SpcfMicroOrchestration mo = SpcfComponentFactory.Instance.GetComponent<SpcfMicroOrchestration>("MicroOrchestration");
			int numEntities = entities.Length;

			// this is the return value
			SpcfEntity[] crudEntities = new SpcfEntity[numEntities];

			for (int i = 0; i < numEntities; i++)
			{
				SpcfEntity entity = entities[i];

				SpcfCrudLogicCommand command = new SpcfCrudLogicCommand();
				
				SpcfAbstractEntityType type = entity.EntityInfo.InstanceDefinition;
				string entityType = type.TypeString;
				ISpcfDataList<SpcfAbstractEntityType> lineage = type.InheritancePath;
				ISpcfIterator<SpcfAbstractEntityType> rootFirst = ((ISpcfUnmodifiableDataList<SpcfAbstractEntityType>)lineage).Iterator;

				bool specializedLeaf = false;
				bool hasSpecializations = false;
				string specializedAction = "update";

				// Same depth rule as Create: only a match at x == 2 replaces basic update.
				int x = 1;
				// Walk the lineage for Specializations based on crudLogic
				// The entity type has DataAccessBasicMethods by default
				while (rootFirst.HasNext()) {

					SpcfAbstractEntityType lineageType = rootFirst.Next();

					string lineageTypeName = lineageType.TypeString;
					
					bool specializationFound = mo.HasCrudMicroOrchestration(lineageTypeName, specializedAction);
					if (specializationFound) {
						command.SpecializationClosureMember = lineageTypeName;
						if (x == 2) {
							// A specialization at this level of the lineage replaces the basic CRUD
							specializedLeaf = true;
						}
					}
					hasSpecializations |= specializationFound;
					++x;

				} // End of loop through bases

				if (hasSpecializations) {

					command.Action = specializedAction;
					command.EntityTypeString = entityType;
					command.CrudLogicCommandEntity = entity;
					SpcfMutableBoolean setSpecialized = new SpcfMutableBoolean();
					setSpecialized.Value = false;
					command.CrudSpecializationLeaf = setSpecialized;
					command.Execute();
					setSpecialized = command.CrudSpecializationLeaf;

					if (setSpecialized.Value) {
						entity = command.CrudLogicCommandEntity;
						crudEntities[i] = entity;
					}

				}

				// Check if the entity type is to be specialized
				if (!specializedLeaf) {

					mBasicCrudAtoms.BasicEntityUpdate(mOrchestrationServices, entity);

					SpcfEntity crudEntity = (SpcfEntity)mDataContainer.GetDataItem("Entity");
					crudEntities[i] = crudEntity;
				}

			}
			return crudEntities;
		}

		public virtual void Delete(SpcfEntity[] entities)
		{
			// Get the MO Broker to find out what crudLogic is specified
			SpcfMicroOrchestration mo = SpcfComponentFactory.Instance.GetComponent<SpcfMicroOrchestration>("MicroOrchestration");
			int numEntities = entities.Length;

			for (int i = 0; i < numEntities; i++)
			{
				SpcfEntity entity = entities[i];

				SpcfCrudLogicCommand command = new SpcfCrudLogicCommand();
				
				SpcfAbstractEntityType type = entity.EntityInfo.InstanceDefinition;
				string entityType = type.TypeString;
				ISpcfDataList<SpcfAbstractEntityType> lineage = type.InheritancePath;
				ISpcfIterator<SpcfAbstractEntityType> rootFirst = ((ISpcfUnmodifiableDataList<SpcfAbstractEntityType>)lineage).Iterator;

				bool specializedLeaf = false;
				bool hasSpecializations = false;
				string specializedAction = "delete";

				int x = 1;
				// Walk the lineage for Specializations based on crudLogic
				// The entity type has DataAccessBasicMethods by default
				while (rootFirst.HasNext()) {

					SpcfAbstractEntityType lineageType = rootFirst.Next();

					string lineageTypeName = lineageType.TypeString;
					
					bool specializationFound = mo.HasCrudMicroOrchestration(lineageTypeName, specializedAction);
					if (specializationFound) {
						command.SpecializationClosureMember = lineageTypeName;
						if (x == 2) {
							// A specialization at this level of the lineage replaces the basic CRUD
							specializedLeaf = true;
						}
					}
					hasSpecializations |= specializationFound;
					++x;

				} // End of loop through bases

				// Delete ignores the leaf flag after execution because there is no result to
				// return.
				if (hasSpecializations) {

					command.Action = specializedAction;
					command.EntityTypeString = entityType;
					command.CrudLogicCommandEntity = entity;
					SpcfMutableBoolean setSpecialized = new SpcfMutableBoolean();
					setSpecialized.Value = false;
					command.CrudSpecializationLeaf = setSpecialized;
					command.Execute();
				}

				// Basic delete still runs after a specialization unless one was found at depth 2.
				if (!specializedLeaf) {
					mBasicCrudAtoms.BasicEntityDelete(mOrchestrationServices, entity);
				}
			}
		}

		#endregion // SpcfCrudDelegate implementation
	}
}
