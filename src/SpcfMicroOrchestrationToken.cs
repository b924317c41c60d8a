/*
 * Handle returned by ExecuteAsync that links a caller to a run. It carries the thread, the
 * thread's id as Token, and the execution unit whose data container Status and Cancel read. Each
 * token gets its own logger in the constructor.
 */
using System;
using Intuit.Spc.Foundations.Portability.Threading;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit;
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    /**
     * Micro-orchestration holds the results of a micro-orchestration execution.
     * A user application uses the token to cancel or get status of a running
     * micro-orchestration.
     */
    public class SpcfMicroOrchestrationToken
    {
        private SpcfLogger mLogger;

        private SpcfThread mMicroOrchestrationThread;

        private SpcfMoEuManager mExecutionUnit;

        /// <summary>
        /// Stays -1 until set. ExecuteAsyncImpl sets it to 0 at once and, on the threaded path, to
        /// the thread id after the thread starts.
        /// </summary>
        private long mMicroOrchestrationToken = -1; 

        public SpcfMicroOrchestrationToken()  
        {
            InitializeLogger();
            LogTrace("Enter: SpcfMicroOrchestrationToken constructor");
            LogTrace("Exit: SpcfMicroOrchestrationToken constructor");
        }

        private void InitializeLogger()
        {
            mLogger = SpcfLogManager.GetLogger(typeof(SpcfMicroOrchestrationToken));
        }

        private void LogTrace(String message)
        {
            if (mLogger.IsTraceEnabled())
            {
                mLogger.Trace(message);
            }
        }

        private void LogDebug(String message)
        {
            if (mLogger.IsDebugEnabled())
            {
                mLogger.Debug(message);
            }
        }

        public virtual long Token
        {

            get
            {
                return mMicroOrchestrationToken;
            }

            set
            {
                // Each assignment is logged at debug level.
                LogDebug("Token value set to: " + value);
                mMicroOrchestrationToken = value;
            }
        }

        public virtual SpcfThread Thread
        {
            get
            {
                return mMicroOrchestrationThread;
            }
            set
            {
                mMicroOrchestrationThread = value;
            }
        }

        /// <summary>
        /// Stays null when ExecuteAsyncImpl falls back to synchronous execution.
        /// </summary>
        public virtual SpcfMoEuManager ExecutionUnit
        {
            get
            {
                return mExecutionUnit;
            }
            set
            {
                mExecutionUnit = value;
            }
        }
    }
}
