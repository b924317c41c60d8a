/*
 * Holds two sample atom methods: ASampleAtom1 returns Succeeded without using services, and
 * ASampleAtom2 does nothing.
 */
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration{
public class SpcfFunctionalArea{
  public SpcfFunctionalArea(){}
  /// <summary>
  /// Ignores services and always reports success, so it never changes the run.
  /// </summary>
  internal virtual SpcfMicroOrchestrationAtomReturnEnum ASampleAtom1(ISpcfMicroOrchestrationServices services){
    return SpcfMicroOrchestrationAtomReturnEnum.Succeeded;
  }//ASampleAtom1
  internal virtual void ASampleAtom2(ISpcfMicroOrchestrationServices services){}//ASampleAtom2
}//SpcfFunctionalArea
}
