namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
    /// Transaction state enumeration type.
    /// </summary>
    public enum SpcfMicroOrchestrationTransactionStateEnum
    {
        /// <summary>
        /// None is 0; the other values mark the begin, middle and end of a transaction.
        /// </summary>
        None, TransactionBegin, Transaction, TransactionEnd
    }
}
