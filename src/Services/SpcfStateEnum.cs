namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
    /// State enumeration type.
    /// </summary>
    public enum SpcfStateEnum
    {
        /// <summary>
        /// UNKNOWN is 0, the default of a new value.
        /// </summary>
        UNKNOWN, PENDING, EXECUTING, COMPLETED, ABORTED
    }
}
