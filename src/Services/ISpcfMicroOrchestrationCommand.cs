namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
    /// <para><code>SpcfMicroOrchestrationCommand</code> declares all methods
    ///  that the Micro-Orchestration engine talks to the command through.</para>
    /// </summary>
    public interface ISpcfMicroOrchestrationCommand
    {
        /// <summary>
        /// Executes the command instance passed to the Micro-Orchestration engine with given context
        /// </summary>
        void Execute();

        /// <summary>
        /// Returns execution designation value of true - asynchronous / false - synchronous
        /// </summary>
        /// <returns>bool</returns>
        bool IsAsync();

        /// <summary>
        /// Returns if the MO being executed is Special. True - Special MO
        ///  ( Property or CRUD ) : False - Normal MO.
        /// </summary>
        /// <returns></returns>
        bool IsSpecial();

        /// <summary>
        /// Asks status of the command instance passed to the Micro-Orchestration engine with given context
        /// </summary>
        /// <param name="token">SpcfMicroOrchestrationToken</param>
        /// <returns>ISpcfStatus</returns>
        ISpcfStatus Status( SpcfMicroOrchestrationToken token );

        /// <summary>
        /// Cancel the command instance passed to the Micro-Orchestration engine with given context
        /// </summary>
        /// <param name="token">SpcfMicroOrchestrationToken</param>
        void Cancel( SpcfMicroOrchestrationToken token );
        //-----------------------------------------------------------
        //
        //      ( setters and getters )
        //
        //-----------------------------------------------------------
        /// <summary>
        /// Microorchestration name for the service request
        /// </summary>
        string MicroOrchestrationName { get; }

        /// <summary>
        /// Authorization token for the service request
        /// </summary>
        string AuthorizationToken { get; }

        /// <summary>
        /// Operation to be performed for this service request. Valid values are operation/property/entity. For special type processing
        /// i.e property and entity, a chain of microorchestrations will be called in one execution. For property or entity micro orchestration ( Special MO )
        /// type the MO execution semantics are different as the MO may be called several time corresponding to the "command data" being fed into a temporary entity.
        /// For other operations such as Update, create the MO is not called multiple time and the Special MO processing is not invoked. Also for invocation of
        /// a Property or CRUD Special MO step we need a 'unique' handle to the "unit of work" for property or entity. EntityTypeString + PropertyName gives a
        ///  unitue handle to work in for property. The temporary entity created for property or entity MO gives the EntityTypeString to get to the unit of work handle.
        /// </summary>
        string Operation { get; }

        /// <summary>
        /// Token to be used for asynchronous execution. This property is meaningless for command instances executed synchronously.
        /// </summary>
        SpcfMicroOrchestrationToken ExecutionToken { get; }

        /// <summary>
        /// EntityTypeString is accessed by only Special Micro Orchestration transaction. This property is an indicator of the entity
        ///  involved during a Property or CRU Special MO execution.
        /// </summary>
        string EntityTypeString { get; }

        /// <summary>
        /// PropertyName is accessed by only property level Special Micro Orchestration Transaction. This property holds the property
        ///  being changed during a Property Special MO execution.
        /// </summary>
        string PropertyName { get; }

        /// <summary>
        /// The action is accessed by only Special Micro Orchestration Transactions. This property holds the specific MOs action value.
        /// This value is used as a key to find the specific special MO from the MO repository. CRUD - CREATE / READ / UPDATE / DELETE
        /// PROPERTY - Any operation defined by the user.
        /// </summary>
        string Action { get; }

        /// <summary>
        /// Mechanism to hold the current state of the Property or CRUD Special MO handling. The values returned by this method can be
        /// StartTransaction, ContinueTransaction, EndAndCommitTransaction and ContinueNestedTransaction. The command object holds on to
        /// its current state so that the service request client can pass on the same service commmand instance to the Micro Orchestration
        /// engine on which the service request processing is held between state changes during Special MO handling.
        /// </summary>
        string PropertyProcessing { set; }

        /// <summary>
        /// Setter and a getter for privacy of passing the client completion handler ( if any ) to the Micro Orchestration engine.
        /// </summary>
        /// <value></value>
        ISpcfMicroOrchestrationCompletion ClientCompletionHandler { get; set; }
    }
}
