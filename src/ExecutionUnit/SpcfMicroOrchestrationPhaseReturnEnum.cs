namespace Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit
{
    /// <summary>
    /// This enumeration class represents the return values available to InstructionClasses
    /// at the end of an phase.
    /// <para>Semantics:Return values - success or failure.</para>
    /// </summary>
    public enum SpcfMicroOrchestrationPhaseReturnEnum
    {
        /// <summary>
        /// Ordinals 0 to 2; ValidationError is kept apart from Failed.
        /// </summary>
        Succeeded, Failed, ValidationError
    }
}
