using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Primary.ExceptionHandling;
using Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Util;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit
{
    /// <summary>
    /// The Micro-Orchestration Execution Unit Manager.
    /// </summary>
    /// <remarks>
    /// This class is used internally by the {@link ISpcfMoSingleExecutionUnit}
    /// class to setup the control and data flow for any Micro-orchestration
    /// executions which the execution unit will orchestrate.  The manager is
    /// responsibile for running the execution plan manager
    /// for the entire set of Micro-orchestrations
    /// to create an execution plan.  It will then pass the initialization data to
    /// it's runtime which will use the execution plan for determining the order
    /// in which to execute the Micro-orchestrations, Pre-Validation, Validation,
    /// Execution and Post-Execution phases.
    /// </remarks>
    public class SpcfMoEuManager
    {
        /// <summary>
        /// Used internally to log errors.
        /// </summary>
        private SpcfLogger mLogger;

        /// <summary>
        ///  Data container used for all of the micro-orchestrations that this handler will be running.
        /// </summary>
        private SpcfDataContainer mDataContainer;

        /// <summary>
        ///  The execution unit runtime which will actually exeucte the orchestrations for this handler.
        ///
        /// The execution runtime will do the actual calls and run the micro-orchestrations.  This class here
        /// is used for creating the execution plan and setting the data container for this
        /// instantiation of the handler which will run these orchestrations.
        /// </summary>
        private SpcfMoEuRuntime mExecutionUnitRuntime;

        /// <summary>
        /// Creates a new Micro-Orchestration Execution Unit Manager using a default
        /// data container object.
        /// </summary>
        public SpcfMoEuManager()
        {
            //Create a fresh data container for this instantiation of the handler
            mDataContainer = new SpcfDataContainer();

            //Create the logger
            InitializeLogger();
        }

        /// <summary>
        /// Creates a new Micro-Orchestration Execution Unit Manager using the
        /// specified data container.
        /// </summary>
        /// <param name="dataContainer">The data container to use for this instantiation of the micro-orchestrations which will run on this handler.</param>
        public SpcfMoEuManager(SpcfDataContainer dataContainer)
        {
            //Set the mDataContainer to the well know data container
            mDataContainer = dataContainer;

            //Create the logger
            InitializeLogger();
        }

        /// <summary>
        /// Creates the logger for the various errors and warnings that may
        /// occur within this experiment handler infrastructure.
        ///
        /// The create logger method is broken out into a virtual method so that
        /// test cases are able to setup specialized Loggers.
        /// </summary>
        internal virtual void InitializeLogger()
        {
            mLogger = SpcfLogManager.GetLogger(typeof(SpcfMoEuManager));
        }

        /// <summary>
        ///  Initializes the Micro-Orchestration Execution Unit.
        /// </summary>
        /// <param name="orchList">A list of the exact Micro-orchestrations which the execution unit will execute.</param>
        public virtual void Initialize(SpcfMoDelegate[] orchList)
        {
            // The plan is built only after every delegate has been given the shared data
            // container, so the plan manager and the runtime see the same container the
            // orchestrations write to.
            SpcfExecutionPlan executionPlan = null;
            //Deal with the propogation of the data container amongst all the orchestration delegates
            SetDataContainerIntoDelegates(orchList, mDataContainer);

            //Log an information statement about what microorchestrations were discovered
            mLogger.Info("MicroOrchestration Execution Unit was instructed " +
                         "to run the following Micro-orchestrations:");
            // An empty list is not rejected here; it logs nothing and goes on to build a plan, and
            // a null list fails in SetDataContainerIntoDelegates before this point.
            for (int i = 0; i < orchList.Length; i++)
            {
                mLogger.Info(orchList[i].MicroOrchestrationName);
            }
            //Mark the fact that we haven't performed any actions yet so that the execution status object can be queried on while we are executing
            mDataContainer.ISpcfStatus.AddEntry("CurrentPhase",SpcfMicroOrchestrationPhaseEnum.None);

            //Mark the time right before the actual running of these orchestrations
            mDataContainer.ISpcfStatus.AddEntry("TimeStarted", SpcfCalendar.Now.TimeInMilliseconds);
            mDataContainer.ISpcfStatus.AddEntry("TimeEnded", (long)0);

            //Create the execution plan
            SpcfExecutionPlanMgr executionPlanMgr = new SpcfExecutionPlanMgr();
            // The plan manager receives the same container, so entries it records land in the
            // status the callers query.
            executionPlanMgr.Initialize(orchList,mDataContainer);
            executionPlan = executionPlanMgr.ExecutionPlan;
            // A null plan is turned into an internal exception before any runtime exists, so no
            // phase runs and no transaction is begun.
            if (executionPlan == null)
            {
                throw new SpcfExecutionUnitInternalException("Could not calculate the execution plan");
            }
            // TotalAtomCount is the plan size across all phases, while CurrentAtom is reset to 1
            // at the start of each phase, so progress is not a simple fraction of this total.
            mDataContainer.ISpcfStatus.AddEntry("TotalAtomCount",executionPlan.Size);

            //Run the initialize method
            mExecutionUnitRuntime = new SpcfMoEuRuntime();
            // Initialize must have run before either RunOrchestrationPart method, since both call
            // through this runtime reference.
            mExecutionUnitRuntime.Initialize(mDataContainer, executionPlan);

        }

        /// <summary>
        /// Runs pre-validation, validation and execution; when the plan is not transactionable the
        /// runtime also runs post-execution before returning.
        /// </summary>
        public virtual void RunOrchestrationPart1()
        {
            //Start executing the runtime calls
            mExecutionUnitRuntime.RunOrchestrationPart1();
        }

        /// <summary>
        /// Runs only post-execution and stamps TimeEnded; TimeEnded is not written if the phase
        /// throws.
        /// </summary>
        public virtual void RunOrchestrationPart2()
        {
            //Start executing the runtime calls
            mExecutionUnitRuntime.RunOrchestrationPart2();

            //Mark the time right before the actual exit of the micro-orchestration execution unit
            mDataContainer.ISpcfStatus.AddEntry("TimeEnded", SpcfCalendar.Now.TimeInMilliseconds);

        }

        /// <summary>
        /// Sets the data container into all of the discovered dependent and independent
        /// micro-orchestration delegates.
        /// </summary>
        /// <param name="orchList"> The List of discovered micro-orchestration delegates.</param>
        /// <param name="dataContainer"> The data container to set into the delegates.</param>
        private void SetDataContainerIntoDelegates(SpcfMoDelegate[] orchList,
                                SpcfDataContainer dataContainer)
        {
            // Hand orchestrations and translated orchestrations take the container by different
            // routes, so each delegate is checked for its kind.
            for (int i = 0; i < orchList.Length; i++)
            {
                //Check to see this is a hand MO or a translated MO
                if (orchList[i].IsHandMicroOrchestration())
                {
                    // Hand orchestrations receive the container through the helper rather than a
                    // property assignment.
                    OrchestrationHelper.SetUpDataContainer(orchList[i].HandMicroOrchestrationObject, dataContainer);
                }
                else
                {
                    // Translated orchestrations take the container through their DataContainer
                    // setter.
                    orchList[i].MicroOrchestrationObject.DataContainer = dataContainer;
                }
            }
        }

        /// <summary>
        /// Gets the value of the SpcfDataContainer that is used for all of the
        /// Micro-orchestrations that will be running in this experiment handler.
        /// </summary>
        /// <value>The SpcfDataContainer instance</value>
        public virtual SpcfDataContainer DataContainer
        {
            get
            {
                return mDataContainer;
            }
        }
    }
}
