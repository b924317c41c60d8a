using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
    /// ISpcfOrchestration is the interface for micro orchestration atoms.
    /// </summary>
    public interface ISpcfOrchestration
    {
        /// <summary>
        /// Pre Validation phase - wrapper atom instance would code instruction class atom instance with pre validation services
        /// </summary>
        /// <param name="services">ISpcfMicroOrchestrationServices</param>
        /// <returns>SpcfMicroOrchestrationAtomReturnEnum</returns>
        SpcfMicroOrchestrationAtomReturnEnum OnPreValidate( ISpcfMicroOrchestrationServices services );

        /// <summary>
        /// Validation phase - wrapper atom instance would code instruction class atom instance with validation services
        /// </summary>
        /// <param name="services">ISpcfMicroOrchestrationServices</param>
        /// <returns>SpcfMicroOrchestrationAtomReturnEnum</returns>
        SpcfMicroOrchestrationAtomReturnEnum OnValidate( ISpcfMicroOrchestrationServices services );

        /// <summary>
        /// Execution phase - instruction class atom instance would code private method with execution services
        /// </summary>
        /// <param name="services">ISpcfMicroOrchestrationServices</param>
        /// <returns>none</returns>
        void OnExecute( ISpcfMicroOrchestrationServices services );

        /// <summary>
        /// Post Execution phase - instruction class atom instance would code private method with post excution services
        /// </summary>
        /// <param name="services">ISpcfMicroOrchestrationServices</param>
        /// <returns>none</returns>
        void OnPostExecute( ISpcfMicroOrchestrationServices services );
    }
}
