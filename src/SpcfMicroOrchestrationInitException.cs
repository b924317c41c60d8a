using System;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    /**
     * Thrown if the Micro-Orchestration manager or an orchestration cannot be set up.
     */
    [Serializable]
    public class SpcfMicroOrchestrationInitException : SpcfMicroOrchestrationModuleException
    {
        public SpcfMicroOrchestrationInitException(String message)
            : base(message)
        {
        }

        public override SpcfMicroOrchestrationErrorEnum SpcfMicroOrchestrationError
        {
            get
            {
                return SpcfMicroOrchestrationErrorEnum.MicroOrchestrationInitializationFailure;
            }
        }
    }
}
