using System;
using Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.Repository;
using Intuit.Spc.Foundations.Component.Factory;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Primary.Config;
using Intuit.Spc.Foundations.Primary.ExceptionHandling;
using Intuit.Spc.Foundations.Component.Transaction;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit
{
    /// <summary>
    ///
    /// The Micro-Orchestration Execution Unit Runtime.
    /// <p/>
    /// This class is used internally by the{@link ISpcfMoSingleExecutionUnit}
    /// class to control the data and control flow of the Micro-orchestration
    /// executions.  This class simply uses the executionPlan object and runs
    /// the Pre-Validation, Validation, Execution and Post-Execution phases
    /// for each amongst all the discovered Micro-orchestrations.
    /// </summary>
    public class SpcfMoEuRuntime : ISpcfTransactionManagerPostCommitObserver
    {
        /// <summary>
        /// Integer constant for the index not found value.
        /// </summary>
        public const int INDEX_INVALID = -1;

        /// <summary>
        /// Holds the current number of the Atom bieng executed.  This is used within the
        /// <code>executeAtom</code> method to throw an error upon unexpected exceptions within
        /// the try catch.
        /// <p/>This is set within each executeAtom before it is executed.
        /// </summary>
        private int mCurrentAtomNumber;

        /// <summary>
        ///  Holds the current name of the Atom bieng executed.
        ///    This is used within the <code>executeAtom</code> method to throw an error upon unexpected exceptions within
        ///    the try catch.
        ///    <p/>This is set within each executeAtom before it is executed.
        /// </summary>
        private string mCurrentAtomName = "";

        /// <summary>
        ///   Holds the current name of the orchestration for the Atom bieng executed.
        ///    This is used within the <code>executeAtom</code> method to throw an error upon unexpected exceptions within
        ///    the try catch.
        ///    <p/>This is set within each executeAtom before it is executed.
        /// </summary>
        private string mCurrentOrchestrationName = "";

        /// <summary>
        ///   Used internally to log errors.
        /// </summary>
        private SpcfLogger mLogger;

        /// <summary>
        /// The data container for the micro-orchestration runtime.
        /// </summary>
        private SpcfDataContainer mDataContainer;

        /// <summary>
        ///   The plan to execute the Micro-orchestrations.
        /// </summary>
        private SpcfExecutionPlan mExecutionPlan;

        /// <summary>
        ///  Keeps the state of whether the transactionable flag was processed as true or not
        /// </summary>
        internal bool mTransactionable;

        /// <summary>
        /// Keeps the state of whether the Transaction is in fact running
        /// </summary>
        internal bool mInTransaction;

        /// <summary>
        /// The transaction manager we are going to use for running our micro orchestration atoms in.
        /// </summary>
        internal SpcfTransactionManager mTxnMgr;

        /// <summary>
        /// Default Constructor for the SpcfMoEuRuntime
        /// </summary>
        public SpcfMoEuRuntime()
        {
        }

        /// <summary>
        ///  Generic method to create the logger for the various errors and warnings that may
        ///    occur within the MO EU processing infrastructure.
        ///
        ///    The create logger method is broken out into a virtual method so that
        ///    test cases are able to setup specialized Loggers.
        /// </summary>
        internal virtual void InitializeLogger()
        {
            mLogger = SpcfLogManager.GetLogger(typeof(SpcfMoEuRuntime));
        }

        /// <summary>
        ///  Initializes the Orchestration Execution Unit Runtime.
        /// </summary>
        /// <param name="dataContainer">
        ///  The data container used within all the discovered micro-orchestrations.
        /// </param>
        /// <param name="executionPlan">
        /// The execution plan for running the Pre-Validation, Validation, Execution and
        /// Post-Execution phases against all the discovered Micro-orchestrations.
        /// </param>
        public virtual void Initialize(SpcfDataContainer dataContainer,
            SpcfExecutionPlan executionPlan)
        {
            //create the logger
            InitializeLogger();

            //copy over the data container and execution plan for use later
            mDataContainer = dataContainer;
            // The plan is walked again by each phase through First and Next, so it must allow
            // being restarted from the first entry.
            mExecutionPlan = executionPlan;

            //get an instance of the transaction manager
            mTxnMgr = SpcfComponentFactory.Instance.GetComponent<SpcfTransactionManager>("TransactionManager");

            //get the transactionable flag from the execution plan
            mTransactionable = executionPlan.IsTransactionable();
            // With the flag set, post-execution runs from the post-commit callback instead of at
            // the end of RunOrchestrationPart1.
            if (mTransactionable)
            {
                mLogger.Debug("TransactionableFlag is set to true, we will use a transaction for the Validation and Execution phases");
            }
            else
            {
                mLogger.Debug("TransactionableFlag is set to false, we will NOT use a transaction for the Validation and Execution phases");
            }
        }

        /// <summary>
        /// Runs the first three phases in fixed order; each phase's result is acted on before the
        /// next starts, so a failure or validation error stops the run with an exception.
        /// </summary>
        public virtual void RunOrchestrationPart1()
        {

            SpcfMicroOrchestrationPhaseReturnEnum results = SpcfMicroOrchestrationPhaseReturnEnum.Failed;

            //Mark our current phase as none
            mDataContainer.ISpcfStatus.AddEntry("CurrentPhase",SpcfMicroOrchestrationPhaseEnum.None);

            //Mark that we are just starting and should be in the running state
            mDataContainer.ISpcfStatus.AddEntry("StatusCode", SpcfMicroOrchestrationStatusCodeEnum.Running);

            //Check to see if the transactionable flag is true
            if (mTransactionable)
            {
                // The transaction wraps the validation and execution phases and also the
                // pre-validation phase, since it begins before any of them.
                mLogger.Debug("Performing a TransactionManager begin()");
                //Lets start the transaction
                mTxnMgr.Begin();
                // mInTransaction, not mTransactionable, decides whether a rollback is attempted,
                // so it is cleared after commit or rollback to avoid a second one.
                mInTransaction = true;

                // Registering as observer makes the commit below trigger post-execution through
                // ObserveTransactionManagerPostCommit.
                mLogger.Debug("TransactionableFlag is set to true, setup a callback for the post commit phase");
                //Sign ourselves up to be notified when the transaction actually commits
                mTxnMgr.AddObserver(this);
            }



            //Start running the orchestrations using the executionPlan created in the manager
            results = DoPreValidationPhase(mExecutionPlan);
            // Throws on Failed or ValidationError, so the validation phase never runs after a
            // failed pre-validation.
            TakeActionOnPhaseResults(results, SpcfMicroOrchestrationPhaseEnum.PreValidation);

            results = DoValidationPhase(mExecutionPlan);
            TakeActionOnPhaseResults(results, SpcfMicroOrchestrationPhaseEnum.Validation);

            results = DoExecutionPhase(mExecutionPlan);
            TakeActionOnPhaseResults(results, SpcfMicroOrchestrationPhaseEnum.Execution);

            //Check to see if the transactionable flag is true
            if (mInTransaction)
            {
                mLogger.Debug("Performing a TransactionManager commit()");
                //Lets commit the transaction
                mTxnMgr.Commit();
                //mark that we are done with the transaction
                mInTransaction = false;
            }

            //Mark our current phase as none
            mDataContainer.ISpcfStatus.AddEntry(
                "CurrentPhase", SpcfMicroOrchestrationPhaseEnum.None);

            //Check to see if the transactionable flag is false, in which case we need to do the post execution phase here
            if (!mTransactionable)
            {
                // Without a transaction there is no commit callback, so post-execution is run
                // directly here.
                RunOrchestrationPart2();
            }
        }

        /// <summary>
        /// Reached either directly from part 1 or from the post-commit callback; it runs outside
        /// any transaction because the commit has already happened.
        /// </summary>
        public virtual void RunOrchestrationPart2()
        {
            SpcfMicroOrchestrationPhaseReturnEnum results = SpcfMicroOrchestrationPhaseReturnEnum.Failed;

            results = DoPostExecutionPhase(mExecutionPlan);
            TakeActionOnPhaseResults(results,SpcfMicroOrchestrationPhaseEnum.PostExecution);


            //Mark our current phase as none
            mDataContainer.ISpcfStatus.AddEntry("CurrentPhase",SpcfMicroOrchestrationPhaseEnum.None);

            //Mark that we are done and should be in the completed state
            mDataContainer.ISpcfStatus.AddEntry("StatusCode",SpcfMicroOrchestrationStatusCodeEnum.Completed);
            mDataContainer.ISpcfStatus.AddEntry("TimeEnded", SpcfCalendar.Now.TimeInMilliseconds);
        }

        /// <summary>
        /// Run the Pre-Validation phase against all the discovered
        /// Micro-orchestrations.
        ///
        ///</summary>
        ///<returns> SpcfMicroOrchestrationPhaseReturnEnum return code of the phase execution</returns>
        protected virtual SpcfMicroOrchestrationPhaseReturnEnum DoPreValidationPhase(SpcfExecutionPlan executionPlan)
        {
            //Update the status object so that external callers can see which phase we are in
            mDataContainer.ISpcfStatus.AddEntry("CurrentPhase", SpcfMicroOrchestrationPhaseEnum.PreValidation);

            //Setup the initial return value
            SpcfMicroOrchestrationPhaseReturnEnum retCode = SpcfMicroOrchestrationPhaseReturnEnum.Succeeded;
            //Variables to hold the information in the execution plan
            SpcfExecutionPlanEntry s = null;

            //Variable to keep track of the atom index which is done because the executionPlan will remove the atoms from the
            //  execution plan after they are executed so, the actual count can not be kept by the executionPlan
            int atomIndex = 1;
            // Counts only atoms of this phase, while atomIndex counts every plan entry walked,
            // including entries of other phases.
            int atomTotalCount = 0;
            int atomValidationErrorCount = 0;

            //Variable to hold the value returned from the Micro-orchestration Atom's call.
            SpcfMicroOrchestrationAtomReturnEnum atomRetCode = SpcfMicroOrchestrationAtomReturnEnum.Failed;
            // Every phase walks the whole plan and skips entries of other phases, so a plan of 10
            // entries with 3 pre-validation atoms visits 10 entries and runs 3.
            s = executionPlan.First;
            while (s != null)
            {
                //Check to see if there are any external actions which are affecting us
                if (mDataContainer.ExecutionUnitStatus.CheckActionTerminate())
                {
                    //Check to see if the transactionable flag is true
                    if (mInTransaction)
                    {
                        // mInTransaction is left true after this rollback, unlike in
                        // TakeActionOnPhaseResults.
                        mLogger.Debug("Performing a TransactionManager rollback()");
                        //Lets rollback things
                        mTxnMgr.Rollback();
                    }

                    //terminate the request and stop executing
                    mDataContainer.ISpcfStatus.AddEntry("StatusCode", SpcfMicroOrchestrationStatusCodeEnum.Failed);
                    // StatusCode records Failed while the exception carries Cancelled, so callers
                    // reading the status and callers catching the exception see different codes.
                    throw new SpcfMicroOrchestrationFailedException(
                                    "Terminating current execution due to 'cancel' request",
                                    SpcfMicroOrchestrationStatusCodeEnum.Cancelled,
                                     mCurrentAtomNumber, mCurrentAtomName,
                                    SpcfMicroOrchestrationPhaseEnum.PreValidation,
                                    mCurrentOrchestrationName);
                }

                //Check to make sure that this atom is for the appropriate phase.
                if (s.Phase == SpcfMicroOrchestrationPhaseEnum.PreValidation)
                {
                    // atomIndex is the position in the whole plan, not the position among this
                    // phase's atoms.
                    atomRetCode = ExecuteAtom(s, atomIndex,"PreValidation");
                    atomTotalCount++;

                    //Check to see if the atomRetCode is an error, if so, gracefully exit
                    //   on failure of a Micro-orchestration atom
                    if (atomRetCode !=
                    SpcfMicroOrchestrationAtomReturnEnum.ValidationError &&
                    atomRetCode != SpcfMicroOrchestrationAtomReturnEnum.Succeeded)

                    {
                        // Any result other than Succeeded or ValidationError stops the phase at
                        // once and skips the remaining atoms.
                        retCode = SpcfMicroOrchestrationPhaseReturnEnum.Failed;
                        break;
                    }
                    else
                    {
                        if(atomRetCode ==
                            SpcfMicroOrchestrationAtomReturnEnum.ValidationError)
                        {
                            atomValidationErrorCount++;
                            // A validation error does not stop the phase, so every later
                            // pre-validation atom still runs and all errors can be collected
                            // before the phase reports.
                            retCode = SpcfMicroOrchestrationPhaseReturnEnum.ValidationError;
                        }
                    }
                }

                // Next advances the plan's own cursor, so this loop relies on no other code moving
                // that cursor while it runs.
                s = executionPlan.Next;
                atomIndex++;
            }

            // The message is built only when debug logging is on, to avoid string work otherwise.
            if (mLogger.IsDebugEnabled())
            {
                string logEntry = "Completion of the PreValidation phase, number of atoms ran: " + atomTotalCount;
                logEntry = logEntry + " / Atoms with Validation Errors: " + atomValidationErrorCount;
                mLogger.Debug(logEntry);
            }

            // Succeeded only if no atom gave a validation error; a later Succeeded atom does not
            // reset an earlier ValidationError.
            return retCode;
        }

        /// <summary>
        /// Run the Validation phase against all the discovered
        /// Micro-orchestrations.
        ///
        /// </summary>
        ///<returns>SpcfMicroOrchestrationPhaseReturnEnum return code of the phase execution</returns>
        protected virtual SpcfMicroOrchestrationPhaseReturnEnum DoValidationPhase(SpcfExecutionPlan executionPlan)
        {
            //Update the status object so that external callers can see which phase we are in
            mDataContainer.ISpcfStatus.AddEntry("CurrentPhase", SpcfMicroOrchestrationPhaseEnum.Validation);

            //Setup the initial return value
            SpcfMicroOrchestrationPhaseReturnEnum retCode = SpcfMicroOrchestrationPhaseReturnEnum.Succeeded;
            //Variables to hold the information in the execution plan
            SpcfExecutionPlanEntry s = null;

            //Variable to keep track of the atom index which is done because the executionPlan will remove the atoms from the
            //  execution plan after they are executed so, the actual count can not be kept by the executionPlan
            int atomIndex = 1;
            // Counts only validation atoms, unlike atomIndex which counts every entry walked.
            int atomTotalCount = 0;
            int atomValidationErrorCount = 0;

            //Variable to hold the value returned from the Micro-orchestration Atom's call.
            SpcfMicroOrchestrationAtomReturnEnum atomRetCode = SpcfMicroOrchestrationAtomReturnEnum.Failed;
            s = executionPlan.First;
            while (s != null)
            {
                //Check to see if there are any external actions which are affecting us
                if (mDataContainer.ExecutionUnitStatus.CheckActionTerminate())
                {
                    //Check to see if the transactionable flag is true
                    if (mInTransaction)
                    {
                        mLogger.Debug("Performing a TransactionManager rollback()");
                        //Lets rollback things
                        mTxnMgr.Rollback();
                    }

                    //terminate the request and stop executing
                    mDataContainer.ISpcfStatus.AddEntry("StatusCode", SpcfMicroOrchestrationStatusCodeEnum.Failed);
                    throw new SpcfMicroOrchestrationFailedException(
                                    "Terminating current execution due to 'cancel' request",
                                    SpcfMicroOrchestrationStatusCodeEnum.Cancelled,
                                     mCurrentAtomNumber, mCurrentAtomName,
                                    SpcfMicroOrchestrationPhaseEnum.Validation,
                                    mCurrentOrchestrationName);
                }

                //Check to make sure that this atom is for the appropriate phase.
                if (s.Phase == SpcfMicroOrchestrationPhaseEnum.Validation)
                {
                    atomRetCode = ExecuteAtom(s, atomIndex,"Validation");
                    atomTotalCount++;

                    //Check to see if the atomRetCode is an error, if so, gracefully exit
                    //   on failure of a Micro-orchestration atom
                    if (atomRetCode !=
                    SpcfMicroOrchestrationAtomReturnEnum.ValidationError &&
                    atomRetCode != SpcfMicroOrchestrationAtomReturnEnum.Succeeded)

                    {
                        // A hard failure ends the validation phase and discards the validation
                        // error count gathered so far.
                        retCode = SpcfMicroOrchestrationPhaseReturnEnum.Failed;
                        break;
                    }
                    else
                    {
                        if (atomRetCode ==
                        SpcfMicroOrchestrationAtomReturnEnum.ValidationError)
                        {
                            atomValidationErrorCount++;
                            // Validation errors are accumulated rather than stopping the loop,
                            // mirroring the pre-validation phase.
                            retCode = SpcfMicroOrchestrationPhaseReturnEnum.ValidationError;
                        }
                    }
                }

                s = executionPlan.Next;
                atomIndex++;
            }

            if (mLogger.IsDebugEnabled())
            {
                string logEntry = "Completion of the Validation phase, number of atoms ran: " + atomTotalCount;
                logEntry = logEntry + " / Atoms with Validation Errors: " + atomValidationErrorCount;
                mLogger.Debug(logEntry);
            }
            return retCode;
        }

        /// <summary>
        /// Perform the Execution phase for the specified execution plan.
        ///
        ///</summary>
        ///<returns>SpcfMicroOrchestrationPhaseReturnEnum return code of the phase execution</returns>
        protected virtual SpcfMicroOrchestrationPhaseReturnEnum DoExecutionPhase(SpcfExecutionPlan executionPlan)
        {
            //Update the status object so that external callers can see which phase we are in
            mDataContainer.ISpcfStatus.AddEntry("CurrentPhase", SpcfMicroOrchestrationPhaseEnum.Execution);

            //Setup the initial return value
            SpcfMicroOrchestrationPhaseReturnEnum retCode =
                SpcfMicroOrchestrationPhaseReturnEnum.Succeeded;

            //Variables to hold the information in the execution plan
            SpcfExecutionPlanEntry s = null;

            //Variable to keep track of the atom index which is done because the executionPlan will remove the atoms from the
            //  execution plan after they are executed so, the actual count can not be kept by the executionPlan
            int atomIndex = 1;
            // No validation error count here, because in this phase anything other than Succeeded
            // is a failure.
            int atomTotalCount = 0;

            //Variable to hold the value returned from the Micro-orchestration Atom's call.
            SpcfMicroOrchestrationAtomReturnEnum atomRetCode = SpcfMicroOrchestrationAtomReturnEnum.Failed;

            s = executionPlan.First;
            while (s != null)
            {
                //Check to see if there are any external actions which are affecting us
                if (mDataContainer.ExecutionUnitStatus.CheckActionTerminate())
                {
                    //Check to see if the transactionable flag is true
                    if (mInTransaction)
                    {
                        mLogger.Debug("Performing a TransactionManager rollback()");
                        //Lets rollback things
                        mTxnMgr.Rollback();
                    }

                    //terminate the request and stop executing
                    mDataContainer.ISpcfStatus.AddEntry("StatusCode", SpcfMicroOrchestrationStatusCodeEnum.Failed);
                    throw new SpcfMicroOrchestrationFailedException(
                                    "Terminating current execution due to 'cancel' request",
                                    SpcfMicroOrchestrationStatusCodeEnum.Cancelled,
                                     mCurrentAtomNumber, mCurrentAtomName,
                                    SpcfMicroOrchestrationPhaseEnum.Execution,
                                    mCurrentOrchestrationName);
                }

                //Check to make sure that this atom is for the appropriate phase.
                if (s.Phase == SpcfMicroOrchestrationPhaseEnum.Execution)
                {
                    // The mode differs from the validation phases: a ValidationError result from
                    // an execution atom is treated as a failure.
                    atomRetCode = ExecuteAtom(s, atomIndex,"Execution");
                    atomTotalCount++;

                    //Check to see if the atomRetCode is an error, if so, gracefully exit
                    //   on failure of a Micro-orchestration atom
                    if (atomRetCode != SpcfMicroOrchestrationAtomReturnEnum.Succeeded)
                    {
                        // The first unsuccessful atom ends the phase, so later execution atoms
                        // never run.
                        retCode = SpcfMicroOrchestrationPhaseReturnEnum.Failed;
                        break;
                    }
                }

                s = executionPlan.Next;
                atomIndex++;
            }
            if (mLogger.IsDebugEnabled())
            {
                string logEntry = "Completion of the Execution phase, number of atoms ran: " + atomTotalCount;
                mLogger.Debug(logEntry);
            }
            return retCode;
        }

        /// <summary>
        /// Perform the PostExecution phase for the specified execution plan.
        ///
        ///</summary>
        ///<returns>SpcfMicroOrchestrationPhaseReturnEnum return code of the phase execution</returns>
        protected virtual SpcfMicroOrchestrationPhaseReturnEnum DoPostExecutionPhase(
            SpcfExecutionPlan executionPlan)
        {
            //Update the status object so that external callers can see which phase we are in
            mDataContainer.ISpcfStatus.AddEntry("CurrentPhase", SpcfMicroOrchestrationPhaseEnum.PostExecution);

            //Setup the initial return value
            SpcfMicroOrchestrationPhaseReturnEnum retCode =
                SpcfMicroOrchestrationPhaseReturnEnum.Succeeded;

            //Variables to hold the information in the execution plan
            SpcfExecutionPlanEntry s = null;

            //Variable to keep track of the atom index which is done because the executionPlan will remove the atoms from the
            //  execution plan after they are executed so, the actual count can not be kept by the executionPlan
            int atomIndex = 1;
            // Runs after commit when transactional, so a failure here cannot roll back the work of
            // the execution phase.
            int atomTotalCount = 0;

            //Variable to hold the value returned from the Micro-orchestration Atom's call.
            SpcfMicroOrchestrationAtomReturnEnum atomRetCode = SpcfMicroOrchestrationAtomReturnEnum.Failed;

            s = executionPlan.First;
            while (s != null)
            {
                //Check to see if there are any external actions which are affecting us
                if (mDataContainer.ExecutionUnitStatus.CheckActionTerminate())
                {
                    //terminate the request and stop executing
                    mDataContainer.ISpcfStatus.AddEntry("StatusCode", SpcfMicroOrchestrationStatusCodeEnum.Failed);
                    // No rollback here, since by this phase the transaction has already been
                    // committed or was never begun.
                    throw new SpcfMicroOrchestrationFailedException(
                                    "Terminating current execution due to 'cancel' request",
                                    SpcfMicroOrchestrationStatusCodeEnum.Cancelled,
                                     mCurrentAtomNumber, mCurrentAtomName,
                                    SpcfMicroOrchestrationPhaseEnum.PostExecution,
                                    mCurrentOrchestrationName);
                }

                //Check to make sure that this atom is for the appropriate phase.
                if (s.Phase == SpcfMicroOrchestrationPhaseEnum.PostExecution)
                {
                    atomRetCode = ExecuteAtom(s, atomIndex,"PostExecution");
                    atomTotalCount++;

                    //Check to see if the atomRetCode is an error, if so, gracefully exit
                    //   on failure of a Micro-orchestration atom
                    if (atomRetCode != SpcfMicroOrchestrationAtomReturnEnum.Succeeded)
                    {
                        // The first unsuccessful post-execution atom stops the phase and the
                        // Completed status is never written.
                        retCode = SpcfMicroOrchestrationPhaseReturnEnum.Failed;
                        break;
                    }
                }

                s = executionPlan.Next;
                atomIndex++;
            }
            if (mLogger.IsDebugEnabled())
            {
                string logEntry = "Completion of the PostExecution phase, number of atoms ran: " + atomTotalCount;
                mLogger.Debug(logEntry);
            }
            return retCode;
        }

        /// <summary>
        /// Runs one plan entry and returns its atom result; any exception other than
        /// SpcfValidationException is logged, rolls back an open transaction and is rethrown as
        /// SpcfMicroOrchestrationFailedException.
        /// </summary>
        protected virtual SpcfMicroOrchestrationAtomReturnEnum ExecuteAtom(SpcfExecutionPlanEntry executionPlanEntry, int atomIndex, string phase)
        {
            //Variable to hold the value returned from the Micro-orchestration Atom's call.
            SpcfMicroOrchestrationAtomReturnEnum atomRetCode = SpcfMicroOrchestrationAtomReturnEnum.Failed;

            //Update the status object so that external callers can see which atom we are doing
            mDataContainer.ISpcfStatus.AddEntry("CurrentAtom", atomIndex);

            //Set the most recent atom name so that if we get an exception in the try/catch
            //	we are able to generate an exception containing the atom name as well
            mCurrentAtomNumber = executionPlanEntry.Relative;
            // These fields are kept after the call so that cancel and phase-failure exceptions can
            // name the last atom run.
            mCurrentAtomName = executionPlanEntry.AtomName;
            mCurrentOrchestrationName = executionPlanEntry.OrchestrationName;

            // build the debug message to write to the file
            string aMessage;

            // if debug is enabled build the string to log
            if (mLogger.IsDebugEnabled())
            {
                // mCurrentAtomNumber is the entry's relative number, which can differ from the
                // atomIndex written to the CurrentAtom status.
                aMessage = "Executing Micro-Orchestration: " + mCurrentOrchestrationName + " Phase: " + phase + " Atom: " + mCurrentAtomName + " AtomNumber: " + mCurrentAtomNumber;
                mLogger.Debug(aMessage);
            }

            try
            {
                //Check to see if this is a handed micro orchestration
                if (executionPlanEntry.IsHandMicroOrchestration())
                {
                    //Hand orchestrations default to succeeded
                    atomRetCode = SpcfMicroOrchestrationAtomReturnEnum.Succeeded;

                    //Cache the handOrchestrations
                    ISpcfOrchestration aHandOrchestration = executionPlanEntry.HandMicroOrchestrationObject;
                    // Hand orchestrations use the data container carried on the plan entry rather
                    // than the runtime's own container.
                    SpcfDataContainer handDataContainer = executionPlanEntry.DataContainer;

                    // A new services object is built for every atom call.
                    SpcfMicroOrchestrationServices handMicroOrchestrationServices = new SpcfMicroOrchestrationServices(handDataContainer);

                    //Check which phase it is
                    if (executionPlanEntry.Phase == SpcfMicroOrchestrationPhaseEnum.PreValidation)
                    {
                        //Call the PreValidation method
                        atomRetCode = aHandOrchestration.OnPreValidate(handMicroOrchestrationServices);

                    }
                    else if (executionPlanEntry.Phase == SpcfMicroOrchestrationPhaseEnum.Validation)
                    {
                        //Call the Validation method
                        atomRetCode = aHandOrchestration.OnValidate(handMicroOrchestrationServices);
                    }
                    else if (executionPlanEntry.Phase == SpcfMicroOrchestrationPhaseEnum.Execution)
                    {
                        //Call the Execution method
                        aHandOrchestration.OnExecute(handMicroOrchestrationServices);
                    }
                    else if (executionPlanEntry.Phase == SpcfMicroOrchestrationPhaseEnum.PostExecution)
                    {
                        //Call the PostExecution method
                        aHandOrchestration.OnPostExecute(handMicroOrchestrationServices);
                    }
                }
                else
                {
                    //Call the atom with the current atom number
                    ISpcfCompiledMicroOrchestration moAtom = executionPlanEntry.CompiledMicroOrchestrationObject;
                    // Translated orchestrations take the relative atom number and dispatch on it
                    // themselves.
                    atomRetCode = moAtom.CallAtom(mCurrentAtomNumber);
                }
            }
            catch (SpcfValidationException)
            {
                //Let the validation exception just pass on through
                throw;
            }
            catch (Exception e)
            {
                //Convert the unexpected error into a SpcfMicroOrchestrationFailedException with the added detail of
                //	the current atom we were running
                aMessage = "Orchestration: " + mCurrentOrchestrationName + " Phase: " + phase + " Atom: " + mCurrentAtomName + " AtomNumber: " + mCurrentAtomNumber;
                // The atom details are logged at debug before the exception itself is logged at
                // error.
                mLogger.Debug("Exception caught inside: " + aMessage);
                // The original exception is kept as the inner exception of the one thrown below.
                mLogger.Error(e);

                //Check to see if the transactionable flag is true
                if ( mInTransaction )
                {
                    mLogger.Debug("Performing a TransactionManager rollback()");
                    //Lets rollback things
                    mTxnMgr.Rollback();
                }

                //terminate the request and stop executing
                mDataContainer.ISpcfStatus.AddEntry("StatusCode", SpcfMicroOrchestrationStatusCodeEnum.Failed);
                // mInTransaction stays true after this rollback, so TakeActionOnPhaseResults is
                // not reached for this phase because the exception propagates first.
                throw new SpcfMicroOrchestrationFailedException(
                                "Exception: " + aMessage,
                                e,SpcfMicroOrchestrationStatusCodeEnum.Failed,
                                mCurrentAtomNumber, mCurrentAtomName,
                                executionPlanEntry.Phase,
                                mCurrentOrchestrationName);
            }
            // For hand orchestrations in the execution and post-execution phases this is always
            // Succeeded, since those calls return nothing.
            return atomRetCode;
        }

        /// <summary>
        /// Called by the transaction manager as a post commit phase observer
        /// </summary>
        public virtual void ObserveTransactionManagerPostCommit()
        {
            // Invoked from the transaction manager's commit, so it runs inside the Commit call
            // made in RunOrchestrationPart1.
            mLogger.Debug("observeTransactionManagerPostCommit callback entered, about to call runOrchestrationPart2 (Post Executon phase)");

            // The transaction has committed, so a failure from here on must not roll it back.
            mInTransaction = false;

            // An exception thrown here propagates out through the transaction manager's commit.
            RunOrchestrationPart2();

            mLogger.Debug("observeTransactionManagerPostCommit callback about to leave, runOrchestrationPart2 should have completed");
        }
        /// <summary>
        /// Turns a phase result into an exception: Failed and ValidationError both roll back an
        /// open transaction, record a status and throw; Succeeded returns without change.
        /// </summary>
        protected virtual void TakeActionOnPhaseResults(SpcfMicroOrchestrationPhaseReturnEnum results, SpcfMicroOrchestrationPhaseEnum phase)
        {
            // An unknown phase leaves the name empty in the failure message.
            string phaseString = "";

            if(phase == SpcfMicroOrchestrationPhaseEnum.PreValidation)
            {
                phaseString = "PreValidation";
            }
            else if(phase == SpcfMicroOrchestrationPhaseEnum.Validation)
            {
                phaseString = "Validation";
            }
            else if(phase == SpcfMicroOrchestrationPhaseEnum.Execution)
            {
                phaseString = "Execution";
            }
            else if(phase == SpcfMicroOrchestrationPhaseEnum.PostExecution)
            {
                phaseString = "PostExecution";
            }

            if (results == SpcfMicroOrchestrationPhaseReturnEnum.Failed)
            {
                //Check to see if the transactionable flag is true
                if (mInTransaction)
                {
                    mLogger.Debug("Performing a TransactionManager rollback()");
                    //Lets rollback things
                    mTxnMgr.Rollback();
                    // Clearing the flag keeps the later commit step from running after a rollback.
                    mInTransaction = false;
                }
                mDataContainer.ISpcfStatus.AddEntry("StatusCode", SpcfMicroOrchestrationStatusCodeEnum.Failed);
                // The atom details are those of the last atom run, which for a failure is the
                // failing atom.
                throw new SpcfMicroOrchestrationFailedException("Error encountered in the " + phaseString + " Phase",
                                SpcfMicroOrchestrationStatusCodeEnum.Failed,
                                 mCurrentAtomNumber, mCurrentAtomName,
                                phase,
                                mCurrentOrchestrationName);
            }
            // Validation errors throw SpcfValidationException instead of the failed exception, so
            // callers can tell bad data from a failure.
            if (results == SpcfMicroOrchestrationPhaseReturnEnum.ValidationError)
            {
                //Check to see if the transactionable flag is true
                if (mInTransaction)
                {
                    mLogger.Debug("Performing a TransactionManager rollback()");
                    //Lets rollback things
                    mTxnMgr.Rollback();
                    mInTransaction = false;
                }
                mDataContainer.ISpcfStatus.AddEntry("StatusCode", SpcfMicroOrchestrationStatusCodeEnum.FailedWithValidationErrors);
                SpcfValidationException badData = new SpcfValidationException();
                // The thrown exception carries the error list collected in the shared status, not
                // a copy made per phase.
                badData.ErrorDetailList = mDataContainer.ISpcfStatus.ValidationErrorDetailList;
                throw badData;
            }
        }
    }
}
