/*
 * Defines the fixed set of micro-orchestration error identifiers, each a static SpcfIdentifierEnum
 * instance with an id from 1 to 5.
 */
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    /**
     * Subsystem error enumeration for Micro-Orchestration.
     */
    public class SpcfMicroOrchestrationErrorEnum : SpcfIdentifierEnum
    {
        /// <summary>
        /// The constructor is private, so these five fields are the only instances;
        /// SpcfMicroOrchestrationFailedException reports id 2.
        /// </summary>
        private SpcfMicroOrchestrationErrorEnum(int id)
            : base(id)
        {
        }

        public static readonly SpcfMicroOrchestrationErrorEnum MicroOrchestrationManagerFailure =
                new SpcfMicroOrchestrationErrorEnum(1);

        public static readonly SpcfMicroOrchestrationErrorEnum MicroOrchestrationExecutionFailure =
                new SpcfMicroOrchestrationErrorEnum(2);

        public static readonly SpcfMicroOrchestrationErrorEnum ExecutionUnitFailure =
                new SpcfMicroOrchestrationErrorEnum(3);

        public static readonly SpcfMicroOrchestrationErrorEnum MicroOrchestrationValidationFailure =
                new SpcfMicroOrchestrationErrorEnum(4);

        public static readonly SpcfMicroOrchestrationErrorEnum MicroOrchestrationInitializationFailure =
                new SpcfMicroOrchestrationErrorEnum(5);
    }
}
