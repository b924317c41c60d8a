/*
 * Forwards the end of a micro-orchestration run to the client completion handler carried on the
 * command, if there is one. HandleEuCompletion reads the handler from the command. When a handler
 * is set, it logs a debug breadcrumb before and after calling it with the command and status, so a
 * hang or throw inside client code can be placed in the log. Without a handler it only logs trace
 * entry and exit.
 */
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    using ISpcfMicroOrchestrationCommand = Intuit.Spc.Foundations.Subsystem.Orchestration.Services.ISpcfMicroOrchestrationCommand;
    using ISpcfMicroOrchestrationCompletion = Intuit.Spc.Foundations.Subsystem.Orchestration.Services.ISpcfMicroOrchestrationCompletion;
    using ISpcfStatus = Intuit.Spc.Foundations.Subsystem.Orchestration.Services.ISpcfStatus;
    using SpcfLogManager = Intuit.Spc.Foundations.Primary.Logging.SpcfLogManager;

    public class SpcfMoEuCompletionHandler
    {
        private SpcfLogger mLogger;
        //
        //   Constructor
        //----------------
		public SpcfMoEuCompletionHandler()
		{
			this.InitializeLogger();
			this.LogTrace("Enter: SpcfMoEuCompletionHandler constructor");
			this.LogTrace("Exit: SpcfMoEuCompletionHandler constructor");
		}

        private void InitializeLogger()
        {
            this.mLogger = SpcfLogManager.GetLogger(typeof(SpcfMoEuCompletionHandler));
        }

        public virtual void HandleEuCompletion(ISpcfMicroOrchestrationCommand command, ISpcfStatus status)
        {
            this.LogTrace("Enter: handleEuCompletion");

            string calMoName = command.MicroOrchestrationName;
            ISpcfMicroOrchestrationCompletion clientCompletionHandler = command.ClientCompletionHandler;
            // A null handler means the client asked for no notification; nothing is called and no
            // error is raised.
            if (clientCompletionHandler != null)
            {
                //
                //  These are breadcrumb to look for problems in calling
                //   the client.
                //
                this.LogEuCompletion(calMoName, true);
                // An exception from the client handler is not caught here, so the "Called"
                // breadcrumb is skipped and the exception goes on to the caller.
                clientCompletionHandler.MicroOrchestrationCompletion(command, status);
                this.LogEuCompletion(calMoName, false);
            }

            this.LogTrace("Exit: handleEuCompletion");          
        }

        private void LogEuCompletion(string moName, bool before)
        {
            // Checked first so the message string is not built when debug logging is off.
            if (mLogger.IsDebugEnabled())
            {
                string msg = "";

                if (before)
                {
                    msg = "Calling ";
                }
                else
                {
                    msg = "Called ";
                }

                msg = msg + "Micro-Orchestration client completion handler for Micro-Orchestration: ";
                msg = msg + moName;

                this.LogDebug(msg);
            }
        }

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
