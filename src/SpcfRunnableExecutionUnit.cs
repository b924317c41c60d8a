/*
 * Runs one micro-orchestration execution unit as an ISpcfRunnable, then releases its tracking
 * block and reports completion. Before Run, the engine must pass itself to the second constructor
 * and set TrackingBlock, DelegateList, ExecutionUnit and Command; CompletionHandler is optional.
 * Run raises the block's nest count and hands the delegates to the execution unit manager. It
 * records any exception in the status held by that manager's data container and releases the block
 * through the engine's tracking block manager. Finally it passes the command and status to the
 * completion handler.
 */
using Intuit.Spc.Foundations.Portability.Threading;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit;
using Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    public class SpcfRunnableExecutionUnit : ISpcfRunnable
    {
        private SpcfLogger mLogger;
        /// <summary>
        /// Supplies mTrackingBlockMgr, through which Run releases the tracking block; only the
        /// second constructor sets it.
        /// </summary>
        private SpcfMicroOrchestration mMicroOrchestration = null;
        private SpcfMoDelegate[] mDelegateList = null;
        private SpcfMoEuManager mExecutionUnit = null;
        private SpcfMoEuCompletionHandler mCompletionHandler = null;
        private ISpcfMicroOrchestrationCommand mCommand = null;
        private SpcfMoTrackingBlock mTrackingBlock = null;

        //
        // Constructor 
        //-------------
        public SpcfRunnableExecutionUnit()
        {
            this.InitializeLogger();
            this.LogTrace("Enter: SpcfRunnableExecutionUnit constructor");
            this.LogTrace("Exit: SpcfRunnableExecutionUnit constructor");
        }

        //
        // Constructor 
        //-------------
        public SpcfRunnableExecutionUnit(SpcfMicroOrchestration microOrchestrationEngine)
        {
            this.InitializeLogger();
            this.LogTrace("Enter: SpcfRunnableExecutionUnit constructor");

            this.mMicroOrchestration = microOrchestrationEngine;

            this.LogTrace("Exit: SpcfRunnableExecutionUnit constructor");
        }

        private void InitializeLogger()
        {
            this.mLogger = SpcfLogManager.GetLogger(typeof(SpcfRunnableExecutionUnit));
        }

        public virtual void Run()
        {
            this.LogTrace("Enter: run");

            string calMoName = mCommand.MicroOrchestrationName;

            // Fetched before execution so the catch blocks and the completion handler write to,
            // and pass on, the same status object.
            ISpcfStatus status = mExecutionUnit.DataContainer.ISpcfStatus;
            // Records whether a catch block already released the tracking block. This keeps the
            // per-operation releases below from decrementing the nest count a second time for this
            // run.
            bool cleared = false;

            // On failure, each catch releases the block once. On success, whether the block is
            // released depends on the operation checks after the try.
            try
            {
                //
                // local tracking block tracks this particular execution instance
                //  of a MO only, also contains information on whether this instance
                //  executes asynchoronsly
                //
                mTrackingBlock.IncrementNestCount();
                //
                //   Executing is used by ValidateTrackingBlock to handle ASYNC execution states
                //
                mTrackingBlock.Executing = true;

                this.LogDebug("Calling Execution Unit run");

                // Initialize receives the delegate list before RunOrchestrationPart1 runs; an
                // exception from either lands in the catches below.
                mExecutionUnit.Initialize(mDelegateList);
                mExecutionUnit.RunOrchestrationPart1();
            }
            catch (SpcfMicroOrchestrationFailedException e)
            {
                //
                // Any MO exceptions caught here, will be set inside the status object...
                //
                mMicroOrchestration.mTrackingBlockMgr.ClearTrackingBlock(mTrackingBlock);
                cleared = true;

                System.String microOrchestrationExecutionErrorMessage = "SpcfMicroOrchestrationFailedException during execution of Micro-Orchestration " + calMoName;
                mLogger.Error(microOrchestrationExecutionErrorMessage);
                mLogger.Error(e);

                // Only the micro-orchestration exception carries a status code; the general catch
                // below leaves StatusCode unchanged and sets only the message and exception.
                status.StatusCode = e.SpcfStatusCode;
                status.StatusMessage = e.SpcfStatusMessage;
                status.ContainedException = e;
            }
            catch (System.Exception e)
            {
                //	
                // Any non-MO exceptions caught here, will be set inside the status object...
                //
                mMicroOrchestration.mTrackingBlockMgr.ClearTrackingBlock(mTrackingBlock);
                cleared = true;

                System.String microOrchestrationExecutionErrorMessage = "Exception during execution of Micro-Orchestration " + calMoName;
                mLogger.Error(microOrchestrationExecutionErrorMessage);
                mLogger.Error(e);

                status.StatusMessage = microOrchestrationExecutionErrorMessage;
                status.ContainedException = e;
            }

            // This clear, and the crud and operation clears below, are skipped when a catch block
            // has already cleared the block for this run.
            if ((!cleared) && (mCommand.IsSpecial()) && (mCommand.Operation == "property"))
            {
                // A true result means other runs of the same block are still nested, so
                // PropertyProcessing becomes "continue"; reaching 0 removes the block and sets
                // "commit". Example: nest count 2 drops to 1, giving "continue"; then 1 drops to
                // 0, giving "commit".
                bool stillNested = mMicroOrchestration.mTrackingBlockMgr.ClearTrackingBlock(mTrackingBlock);

                if (stillNested)
                {
                    mCommand.PropertyProcessing = "continue";
                }
                else
                {
                    mCommand.PropertyProcessing = "commit";
                }
            }

            if ((!cleared) && (mCommand.IsSpecial()) && (mCommand.Operation == "crud"))
            {
                mMicroOrchestration.mTrackingBlockMgr.ClearTrackingBlock(mTrackingBlock);
            }

            // An "operation" run is released whether or not the command is special, unlike
            // property and crud runs.
            if ((!cleared) && (mCommand.Operation == "operation"))
            {
                mMicroOrchestration.mTrackingBlockMgr.ClearTrackingBlock(mTrackingBlock);
            }

            // Reached on success and failure alike, after any release of the tracking block, so
            // the handler receives the status with any recorded exception.
            if (mCompletionHandler != null)
            {
                mCompletionHandler.HandleEuCompletion(mCommand, status);
            }

            this.LogTrace("Exit: run");
        }

        //
        //  Setters used by microorchestration to setup the EU
        //--------------------

        public virtual SpcfMoTrackingBlock TrackingBlock
        {
            set
            {
                this.mTrackingBlock = value;
            }
        }

        /// <summary>
        /// Passed unchanged to the execution unit manager's Initialize at the start of each Run.
        /// </summary>
        public virtual SpcfMoDelegate[] DelegateList
        {
            set
            {
                this.mDelegateList = value;
            }
        }

        public virtual SpcfMoEuManager ExecutionUnit
        {
            set
            {
                this.mExecutionUnit = value;
            }
        }

        /// <summary>
        /// May be left null; Run then skips the completion notification.
        /// </summary>
        public virtual SpcfMoEuCompletionHandler CompletionHandler
        {
            set
            {
                this.mCompletionHandler = value;
            }
        }

        public virtual ISpcfMicroOrchestrationCommand Command
        {
            set
            {
                this.mCommand = value;
            }
        }

        //
        //   Logging methods
        //--------------------
        private void LogTrace(string message)
        {
            if (mLogger.IsTraceEnabled()) { mLogger.Trace(message); }
        }
        private void LogDebug(string message)
        {
            if (mLogger.IsDebugEnabled()) { mLogger.Debug(message); }
        }
    }
}
