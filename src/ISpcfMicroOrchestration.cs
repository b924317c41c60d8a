using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    
    using ISpcfMicroOrchestrationCommand = Intuit.Spc.Foundations.Subsystem.Orchestration.Services.ISpcfMicroOrchestrationCommand;
    using ISpcfStatus = Intuit.Spc.Foundations.Subsystem.Orchestration.Services.ISpcfStatus;

    /// <summary>
    /// <para>
    /// Defines and provides the means to execute Micro-Orchestration business processes. 
    /// Micro-Orchestration provides the Enterprise with a consistent pattern of defining
    /// business processes, and providing the framework used to manage the
    /// execution of these processes.
    /// </para>
    /// <para>
    /// Micro-Orchestration processes are executed by issuing a call to the Execute
    /// interface and passed a SpcfMicroOrchestrationCommand.
    /// SpcfMicroOrchestrationCommands reference a related stack of
    /// registered processes. The stack element is executed in FIFO order as the
    /// process flows.
    /// </para>
    /// </summary>
    public interface ISpcfMicroOrchestration
   {
      
      /// <summary>    
      /// Executes the given business process synchronously.
      /// </summary>
      /// <param name="command">Command instance of an SpcfMicroOrchestrationCommand.</param>
      /// <exception cref="Intuit.Spc.Foundations.Subsystem.Orchestration.Services.SpcfMicroOrchestrationException">
      /// Thrown if execution failure. The cause of the failure can be
      /// retrieved from this exception.
      /// </exception>
      void  ExecuteSync(SpcfMicroOrchestrationCommand command);
      
      /// <summary>    
      /// Executes the given business process asynchronously.
      /// </summary>
      /// <param name="command">Command instance of an SpcfMicroOrchestrationCommand.</param>
      /// <returns>
      /// A SpcfMicroOrchestrationToken that can be used to
      /// retrieve the status of the running process.
      /// </returns>
      /// <exception cref="Intuit.Spc.Foundations.Subsystem.Orchestration.Services.SpcfMicroOrchestrationException">
      /// Thrown if execution failure. The cause of the failure can be
      /// retrieved from this exception.
      /// </exception>
      SpcfMicroOrchestrationToken  ExecuteAsync(SpcfMicroOrchestrationCommand command);
      
      /// <summary>    
      /// Cancels the given asynchronous process.
      /// </summary>
      /// <param name="token">an SpcfMicroOrchestrationToken instance.</param>
      void  Cancel(SpcfMicroOrchestrationToken token);
      
      /// <summary>    
      /// Gets the status of the given asynchronous process.
      /// </summary>
      /// <param name="token">an SpcfMicroOrchestrationToken instance.</param>
      /// <returns>Status of SpcfMicroOrchestrationToken instance passed.</returns>
      ISpcfStatus  Status(SpcfMicroOrchestrationToken token);

      /// <summary>  
      /// Check is a Property Crud MO has been registered for the given
      ///  entity and property ( even in the absence of the command ).
      /// </summary>
      /// <param name="entityTypeName"></param>
      /// <param name="propertyName"></param>
      /// <param name="action"></param>
      /// <returns>true - if found : false - otherwise</returns>
      bool HasPropertyMicroOrchestration(System.String entityTypeName, 
                                         System.String propertyName, 
                                         System.String action);

      /// <summary>
      /// Check if a CRUD MO has been registered for the given
      ///  entity ( even in the absence of the command ).
      /// </summary>
      /// <param name="entityTypeName"></param>
      /// <param name="action"></param>
      /// <returns>true - if found : false - otherwise</returns>
      bool HasCrudMicroOrchestration(System.String entityTypeName,
                                     System.String action);
    }
}
