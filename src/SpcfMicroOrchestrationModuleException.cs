/*
 * Abstract base for the module's exceptions. Each subclass overrides SpcfMicroOrchestrationError
 * with a fixed error value, so a catcher can classify a failure without testing its type.
 */
using System;
using System.Runtime.Serialization;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    /**
     * Base of the exceptions the Micro-Orchestration module throws; each names its module error.
     */
    [Serializable]
    public abstract class SpcfMicroOrchestrationModuleException : Exception
    {
        public SpcfMicroOrchestrationModuleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public SpcfMicroOrchestrationModuleException(String message)
            : base(message)
        {
        }

        public SpcfMicroOrchestrationModuleException(String message, Exception e)
            : base(message, e)
        {
        }

        /// <summary>
        /// Takes the inner exception's message as its own. e must not be null, since e.Message is
        /// read before the base constructor runs.
        /// </summary>
        public SpcfMicroOrchestrationModuleException(Exception e)
            : base(e.Message, e)
        {
        }

        public abstract SpcfMicroOrchestrationErrorEnum SpcfMicroOrchestrationError
        {
            get;
        }
    }
}
