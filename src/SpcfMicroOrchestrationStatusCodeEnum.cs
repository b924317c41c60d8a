using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    /// <summary>
    /// This is type-safe enumeration for specifying the status code of a
    /// Micro-Orchestration execution.
    /// <para>The Micro-Orchestration enterprise uses these status codes to indicate the
    /// degree of success and abort during the execution of a Micro-Orchestration process.</para>
    /// <para>The ISpcfStatus interface's StatusCode setter
    /// is ultimately what the micro orchestration engine uses to check for the status.</para>
    /// </summary>
    public enum SpcfMicroOrchestrationStatusCodeEnum
    {
        /// <summary>
        /// Unknown is 0, Completed 1, and the rest follow in order up to FailedWithValidationErrors
        /// at 5; a reorder changes the stored integers.
        /// </summary>
        Unknown, Completed = 1, Failed, Cancelled, Running, FailedWithValidationErrors
    }
}
