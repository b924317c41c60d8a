namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
    /// <para>This interface is used by MicroOrchestration clients to receive a call when microorchestration completes</para>
    /// </summary>
    public interface ISpcfMicroOrchestrationCompletion
    {
        /// <summary>
        /// This method is called at the completion of a Micro-Orchestration if the command
        /// passed to ISpcfMicroOrchestration::ExecuteSync or ISpcfMicroOrchestration::ExecuteAsync
        /// had a client completion handler set.
        /// </summary>
        /// <param name="command">the ISpcfMicroOrchestrationCommand passed to ISpcfMicroOrchestration::ExecuteSync or ISpcfMicroOrchestration::ExecuteAsync</param>
        /// <param name="status">the ISpcfStatus detailing the details of the completion of the Micro-Orchestration</param>
        void MicroOrchestrationCompletion( ISpcfMicroOrchestrationCommand command, ISpcfStatus status );
    }
}
