using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Portability.Collections;


namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
	/// Title: SpcfCrudLogicCommand
	/// Summary: An SpcfMicroOrchestrationCommand to specialized by a CRUD MO
	/// </summary>
	public class SpcfCrudLogicCommand : SpcfMicroOrchestrationCommand
	{

		private SpcfEntity mEntity;
		private SpcfMutableBoolean mCrudSpecializedLeaf;
		private SpcfList<string> mSpecializationClosure;

		#region Construction

		/// <summary>
		/// Defaults for a CRUD command: synchronous, with no orchestration name and no token;
		/// Operation "crud" marks it as CRUD rather than property or plain operation.
		/// </summary>
		public SpcfCrudLogicCommand() :
			base()
		{
			MicroOrchestrationName = "";
			Async = false;
			AuthorizationToken = "";
			Operation = "crud";
			Special = true;
			CrudLogicCommandEntity = null;
			mSpecializationClosure = null;
		}

		#endregion Construction

		#region Behavior

		/// <summary>
		/// Execute
		/// 
		/// Load the DataContainer with the input Entity and SPC-MO leaf name before executing a MO.  Then
		/// retrieve the Entity out of the DataContainer to return the outputs from the MO execution.
		/// </summary>
		public override void Execute()
		{
			// Entity and leaf flag must be staged before base.Execute, since the orchestration
			// reads them from the data container.
			base.PrepareDataForExecute("Entity", CrudLogicCommandEntity);
			base.PrepareDataForExecute("micro-orchestration-specialization-leaf", CrudSpecializationLeaf);
			base.Execute();
			// Read back after execution so the getter returns whatever entity the orchestration
			// left under "Entity", not the one passed in.
			mEntity = (SpcfEntity)GetDataItemMapEntry("Entity");			
		}		

		#endregion Behavior

		#region Accessors and Mutators

		public virtual SpcfEntity CrudLogicCommandEntity
		{
			get
			{
				return mEntity;
			}

			set
			{
				this.mEntity = value;
			}
		}

		public virtual SpcfMutableBoolean CrudSpecializationLeaf
		{
			get
			{
				return mCrudSpecializedLeaf;
			}

			set
			{
				this.mCrudSpecializedLeaf = value;
			}
		}

		public virtual SpcfList<string> SpecializationClosure
		{
			get
			{
				return mSpecializationClosure;
			}
		}

		/// <summary>
		/// Write-only: each assignment appends a type name, so the closure builds up in lineage
		/// order as the delegate finds specializations.
		/// </summary>
		public virtual string SpecializationClosureMember
		{
			set
			{
				// Created lazily; SpecializationClosure stays null when no lineage type has a
				// specialization.
				if (mSpecializationClosure == null) {
					mSpecializationClosure = SpcfArrayList<object>.CreateInstance<string>();
				}
				mSpecializationClosure.Add(value);
			}
		}

		#endregion // Accessors and Mutators

	}

}
