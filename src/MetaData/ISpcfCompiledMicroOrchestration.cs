using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData
{
    using SpcfDataContainer = Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer.SpcfDataContainer;
    using SpcfMicroOrchestrationAtomReturnEnum = Intuit.Spc.Foundations.Subsystem.Orchestration.Services.SpcfMicroOrchestrationAtomReturnEnum;

    /// <summary>
    /// <para>
    /// Defines and provides the means to execute Micro-Orchestration business processes. 
    /// </para>
    /// </summary>
    public interface ISpcfCompiledMicroOrchestration
   {
      /// <summary>
      /// Compiled micro orchestration object is created at the boot time, until the configurations are modified during the run
      ///  time, the compiled micro orchestration instance exists. For each execution service contract, a new compiled 
      ///  micro orchestration object is created with required initialization.
      /// </summary>
      /// <returns></returns>
      bool  Initialize();
      
      /// <summary>
      /// Write-only; must be set before atoms run, since they read their data from it.
      /// </summary>
      SpcfDataContainer DataContainer { set; }
      
      /// <summary>
      /// Counterpart of Initialize, releasing what it set up.
      /// </summary>
      bool UnInitialize();
      
      /// <summary>
      /// An atom is a wrapper over orchestration part of micro orchestration. Each atom typically calls the
      /// atom of the interface class. 
      /// </summary>
      /// <param name="atomNumber"></param>
      /// <returns></returns>
      SpcfMicroOrchestrationAtomReturnEnum  CallAtom(int atomNumber);


      /// <summary>
      /// This method returns the numbers to represent atoms in the order they are to be executed.
      /// </summary>
      /// <returns></returns>
      string[] ExecutionPlan
      {
         // Atom numbers are held as strings in run order; each is passed to CallAtom as an int.
         get; 
      }

      /// <summary>
      /// Returns array of parameter keys
      /// </summary>
      string[] RunTimeParameters
      {
          get;
      }

      };

}
