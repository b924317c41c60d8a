//
// Title: SpcfMicroOrchestrationConstants
// Summary: Constant values used in the SpcfMicroOrchestration package
// Detail: Values for: configuration Package ID, status data map item names, Default orchestration name, Default atom name, Phase name for none, Phase name for pre-validation, Phase name for validation, Phase name for execution, Phase name for postexecution, Transaction type none, Transaction type true, Transaction type false, Debug mode true
//

using System;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	/// <summary>
	/// Phase, transaction and debug values are strings, which suggests they are matched against
	/// configuration text.
	/// </summary>
	public class SpcfMicroOrchestrationConstants 
	{

		// default name values
		public const string DEFAULT_ORCHESTRATION_NAME = "DefaultOrchestration";
		public const string DEFAULT_ATOM_NAME = "DefaultAtomName";

		// phase name values
		public const string PHASE_NAME_NONE = "None";
		public const string PHASE_NAME_PRE_VALIDATION = "PreValidation";
		public const string PHASE_NAME_VALIDATION = "Validation";
		public const string PHASE_NAME_EXECUTION = "Execution";
		public const string PHASE_NAME_POST_EXECUTION = "PostExecution";

		// transaction type values
		public const string TRANSACTION_TYPE_NONE = "None";
		public const string TRANSACTION_TYPE_TRUE = "True";
		public const string TRANSACTION_TYPE_FALSE = "False";

		public const string DEBUG_BREAK_TRUE = "True";

		public const string MO_PROPERTY_CHANGE = "set";
		public const string MO_PROPERTY_READ = "get";

		/// <summary>
		/// These CRUD action names must match the literals the CRUD delegate passes as Action.
		/// </summary>
		public const string MO_CRUD_CREATE = "create";
		public const string MO_CRUD_READ = "read";
		public const string MO_CRUD_UPDATE = "update";
		public const string MO_CRUD_DELETE = "delete";
		/// <summary>
		/// Same key SpcfCrudLogicCommand uses for the leaf flag; changing one without the other
		/// breaks the handoff.
		/// </summary>
		public const string MO_CRUD_SPECIALIZATION_LEAF = "micro-orchestration-specialization-leaf";

		/// <summary>
		/// Key the command, delegate and CRUD base class all use for the entity in the data
		/// container.
		/// </summary>
		public const string MO_ENTITY_NAME = "Entity";
		public const string MO_VALUE_NAME = "Value";

		public const string MO_PROPERTY_CONTINUE = "continue";
		public const string MO_PROPERTY_COMMIT = "commit";

		public const string MO_OP_OPERATION = "operation";
		public const string MO_OP_PROPERTY = "property";
		public const string MO_OP_CRUD = "crud";

		/// <summary>
		/// Sentinels for unset values; -1 and 'x' cannot be told apart from real values of those
		/// types.
		/// </summary>
		public const string NOT_SET_STRING = "NotSet";
		public const int NOT_SET_INTEGER = -1;
		public const short NOT_SET_SHORT = -1;
		public const bool NOT_SET_BOOLEAN = false;
		public const long NOT_SET_LONG = -1;
		public const float NOT_SET_FLOAT = -1;
		public const double NOT_SET_DOUBLE = -1;
		/// <summary>
		/// The boolean and byte sentinels equal their type defaults, so an unset value looks the
		/// same as a default one.
		/// </summary>
		public const char NOT_SET_CHAR = 'x';
		public const byte NOT_SET_BYTE = 0x0;

		// inits
		[Obsolete]		
		public const string SpcfMicroOrchestration = "SpcfMicroOrchestration";
	
		/// <summary>
		/// Component name used to look up the orchestration broker from SpcfComponentFactory.
		/// </summary>
		public const string MicroOrchestration = "MicroOrchestration";
		public const string TransactionManager = "TransactionManager";

		public const string ConfigurationModuleId = "SpcfMicroOrchestration-1";

		// status map data items
		public const string StatusCode = "StatusCode";
		public const string StatusTotalAtomCount = "TotalAtomCount";
		public const string StatusCurrentAtom = "CurrentAtom";
		public const string StatusCurrentPhase = "CurrentPhase";
		public const string StatusTimeStarted = "TimeStarted";
		public const string StatusTimeEnded = "TimeEnded";
		public const string StatusMessage = "Message";
		public const string StatusState = "State";
		public const string StatusLinkedException = "LinkedException";
		public const string StatusResourceId = "ResourceId";
		public const string StatusValidationErrorDetails = "ValidationErrorDetails";

		// prevent construction
		SpcfMicroOrchestrationConstants() { }
	}
}
