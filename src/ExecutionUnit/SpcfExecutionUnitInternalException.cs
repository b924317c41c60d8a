using System;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit
{
    /// <summary>
    /// Thrown when the execution unit cannot set up a run, such as when no execution plan results.
    /// </summary>
    [Serializable]
    public class SpcfExecutionUnitInternalException : SpcfMicroOrchestrationModuleException
    {
        public SpcfExecutionUnitInternalException(string message)
            : base(message)
        {
        }

        public override SpcfMicroOrchestrationErrorEnum SpcfMicroOrchestrationError
        {
            get
            {
                return SpcfMicroOrchestrationErrorEnum.ExecutionUnitFailure;
            }
        }
    }
}
