/*
 * Records one micro-orchestration run's identity (name, entity type, operation and action), copied
 * from the command at construction, together with an executing flag and a nest count. The identity
 * fields have private setters, so they keep the values the command had when the block was built.
 * Only the flag and the count change afterwards, through SpcfRunnableExecutionUnit and
 * SpcfTrackingBlockManager.
 */
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    using ISpcfMicroOrchestrationCommand = Intuit.Spc.Foundations.Subsystem.Orchestration.Services.ISpcfMicroOrchestrationCommand;

    /// <summary>
    /// This class maintains the state of the Micro-Orchestration execution.
    /// </summary>
    public class SpcfMoTrackingBlock
    {
        //-- nick name for the micro orchestration
        private string mMicroOrchestrationName = "";
        //-- entity typename the micro orchestration oprates on.
        private string mEntityTypeString = "";
        //-- Operation - operation/property/crud
        private string mOperation = "";
        //-- Action - property action / crud action
        private string mAction = "";
        //-- is it executing?
        private bool mIsExecuting = false;
        //-- nest count
        private int mNestCount = 0;

        /// <summary>
        /// When SpcfTrackingBlockManager.SetupTrackingBlock builds the block, it has already
        /// normalised the command's Operation to "operation", "property" or "crud". The manager's
        /// lookups compare against those three values.
        /// </summary>
        public SpcfMoTrackingBlock(SpcfMicroOrchestrationCommand command)
        {
            MicroOrchestrationName = command.MicroOrchestrationName;
            EntityTypeString = command.EntityTypeString;
            Operation = command.Operation;
            Action = command.Action;
        }

        public virtual bool IsExecuting()
        {
            return mIsExecuting;
        }

        /// <summary>
        /// Returns the count after the change. A block starts at 0, so the first run takes it to 1
        /// and each nested run sharing the block adds one more.
        /// </summary>
        public virtual int IncrementNestCount()
        {
            mNestCount++;
            return mNestCount;
        }

        /// <summary>
        /// Returns the count after the change; SpcfTrackingBlockManager.ClearTrackingBlock treats a
        /// result above 0 as still nested.
        /// </summary>
        public virtual int DecrementNestCount()
        {
            mNestCount--;
            return mNestCount;
        }

        public virtual string MicroOrchestrationName
        {
            get
            {
                return mMicroOrchestrationName;
            }

            private set
            {
                this.mMicroOrchestrationName = value;
            }

        }

        public virtual string EntityTypeString
        {
            get
            {
                return mEntityTypeString;
            }

            private set
            {
                this.mEntityTypeString = value;
            }

        }

        public virtual string Operation
        {
            get
            {
                return mOperation;
            }

            private set
            {
                this.mOperation = value;
            }

        }

        public virtual string Action
        {
            get
            {
                return mAction;
            }

            private set
            {
                this.mAction = value;
            }

        }

        /// <summary>
        /// Write-only; the value is read back through IsExecuting().
        /// </summary>
        public virtual bool Executing
        {
            set
            {
                this.mIsExecuting = value;
            }

        }

        public virtual int NestCount
        {
            get
            {
                return mNestCount;
            }

        }
    }
}
