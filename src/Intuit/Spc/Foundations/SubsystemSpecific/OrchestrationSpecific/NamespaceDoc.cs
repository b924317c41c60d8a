namespace Intuit.Spc.Foundations.SubsystemSpecific.OrchestrationSpecific
{
    /// <summary>
    /// SpcfMicroOrchestration provides the Enterprise with a
    /// consistent pattern for defining business processes, and
    /// providing facilities to execute these processes.
    /// </summary>
    class NamespaceDoc
    {
    }
}
