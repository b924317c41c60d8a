using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData
{
    /// <summary>
    /// One registered micro-orchestration: where its class is defined, what it extends, whether it
    /// runs in a transaction, and the orchestration object loaded for a run.
    /// </summary>
    public class SpcfMoDelegate
    {
        private string mMicroOrchestrationName;
        private string mDefinedAt;
        private string mExtending;
        private bool mTransactionable;
        private bool mHandMicroOrchestration;
        private ISpcfOrchestration mHandMicroOrchestrationObject;
        private ISpcfCompiledMicroOrchestration mMicroOrchestrationObject;

        /// <summary>
        /// definedAt is the type string of the orchestration's class; extending is null, "" or
        /// "null" for an orchestration that extends none.
        /// </summary>
        public SpcfMoDelegate(string microOrchestrationName, string definedAt, string extending, bool transactionable)
        {
            mMicroOrchestrationName = microOrchestrationName;
            mDefinedAt = definedAt;
            mExtending = extending;
            mTransactionable = transactionable;
        }

        public virtual bool IsTransactionable()
        {
            return mTransactionable;
        }

        public virtual bool IsHandMicroOrchestration()
        {
            return mHandMicroOrchestration;
        }

        public virtual string MicroOrchestrationName
        {
            get
            {
                return mMicroOrchestrationName;
            }
        }

        public virtual string DefinedAt
        {
            get
            {
                return mDefinedAt;
            }
        }

        public virtual string Extending
        {
            get
            {
                return mExtending;
            }
        }

        /// <summary>
        /// Write-only; read it back through IsHandMicroOrchestration().
        /// </summary>
        public virtual bool HandMicroOrchestration
        {
            set
            {
                mHandMicroOrchestration = value;
            }
        }

        public virtual ISpcfOrchestration HandMicroOrchestrationObject
        {
            get
            {
                return mHandMicroOrchestrationObject;
            }
            set
            {
                mHandMicroOrchestrationObject = value;
            }
        }

        public virtual ISpcfCompiledMicroOrchestration MicroOrchestrationObject
        {
            get
            {
                return mMicroOrchestrationObject;
            }
            set
            {
                mMicroOrchestrationObject = value;
            }
        }
    }
}
