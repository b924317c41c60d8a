/*
 * Results returned by CallAtom and by atom validation callbacks.
 */
namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{    
    public enum SpcfMicroOrchestrationAtomReturnEnum
    {
        Succeeded,
        Failed,
        NeedMoreInformation,
        ValidationError
    }
}
