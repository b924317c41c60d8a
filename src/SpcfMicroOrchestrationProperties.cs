/*
 * Lazily created singleton that reads micro-orchestration settings from the
 * "SpcfMicroOrchestration-1" configuration. It answers whether asynchronous execution is
 * supported, which ExecuteAsyncImpl checks on every call, and whether a missing
 * micro-orchestration may be skipped.
 */
using Intuit.Spc.Foundations.Primary.Config;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{

    /**
     * Provides external properties that can be used to configure
     * different aspects of micro-orchestration.
     */
    public class SpcfMicroOrchestrationProperties
    {
        private const string asyncSupportKey = "orchestration.async.support";

        private const string skipIfMicroOrchestrationNotExist =
              "orchestration.skipmo.notexist";

        private static SpcfMicroOrchestrationProperties sInstance = null;

        private ISpcfConfiguration mConfiguration;

        private static readonly object sMutex = new object();

        /*
         * Set up configuration.
         */
        private SpcfMicroOrchestrationProperties()
        {
            // The configuration is fetched once, when the singleton is first built.
            mConfiguration = SpcfConfigurationManager.Instance.GetConfiguration(
              "SpcfMicroOrchestration-1");
        }

        /**
          * Check if asynchronous support is configured.
          *
          * @return true if asynchrouns support is configured
          */
        public virtual bool HasAsyncSupport()
        {
            // Unlike SkipNonExistMicroOrchestration, no exception from GetBoolean is caught here.
            return mConfiguration.GetBoolean(asyncSupportKey);
        }

        public virtual bool SkipNonExistMicroOrchestration()
        {
            bool result = false;
            try
            {
                result = mConfiguration.GetBoolean(skipIfMicroOrchestrationNotExist);
            }
            catch (SpcfConfigEntryMissingException)
            {
                // A missing entry counts as false, while other exceptions from GetBoolean
                // propagate.
                result = false;
            }
            return result;
        }

        /**
         * Return singleton instance of this class.
         *
         * @return singleton instance
         */
        public static SpcfMicroOrchestrationProperties Instance
        {
            get
            {
                // The lock is taken on every access, so at most one instance is ever created.
                lock (sMutex)
                {
                    if (sInstance == null)
                    {
                        sInstance = new SpcfMicroOrchestrationProperties();
                    }
                    return sInstance;
                }
            }
        }
    }
}
