namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
    /// Phase enumeration type.
    /// </summary>
    public enum SpcfMicroOrchestrationPhaseEnum
    {
        /// <summary>
        /// None is 0, for when no phase has started.
        /// </summary>
        None, PreValidation, Validation, Execution, PostExecution
    }
}
