using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Primary.Logging;

namespace Intuit.Spc.Foundations.SubsystemSpecific.Orchestration
{
    using ISpcfMoDataStore = Intuit.Spc.Foundations.Subsystem.Orchestration.ISpcfMoDataStore;
    using SpcfFactory = Intuit.Spc.Foundations.Portability.SpcfFactory;
    using SpcfMicroOrchestrationProperties = Intuit.Spc.Foundations.Subsystem.Orchestration.SpcfMicroOrchestrationProperties;
    using SpcfMoTrackingBlock = Intuit.Spc.Foundations.Subsystem.Orchestration.SpcfMoTrackingBlock;

    /// <summary>
    /// MO Data store is used to store the fine grain information
    /// about the execution state of the micro orchestration instance.
    /// 
    /// ( Bucket )
    /// </summary>
    public class SpcfMoDataStore : ISpcfMoDataStore
    {
        private SpcfLogger mLogger;

        //   This list maintains the execution state of the micro orchestration.
        private SpcfArrayList<SpcfMoTrackingBlock> mMoTrackingBlockList = SpcfFactory.Instance.CreateArrayList<SpcfMoTrackingBlock>();

        private bool mAsync = true;

        //
        // SpcfMoDataStore
        // -----------------
        public SpcfMoDataStore()
        {
            this.mLogger = SpcfLogManager.GetLogger(typeof(SpcfMoDataStore));
            // Reads the async flag once, at construction.
            if (SpcfMicroOrchestrationProperties.Instance.HasAsyncSupport())
            {
                mAsync = true;
            }
            else
            {
                mAsync = false;
            }
        }

        /// <summary>
        /// Returns a reference to the Tracking Block List
        /// </summary>
        public virtual SpcfArrayList<SpcfMoTrackingBlock> TrackingblockList
        {
            // Both branches return the same shared list, so the async setting has no effect on
            // which list is used.
            get
            {
                if (this.mAsync)
                {
                    this.mLogger.Debug("Using Global TrackingBlock List !");
                    return this.mMoTrackingBlockList;
                }
                else
                {
                    this.mLogger.Debug("Trying to use Thread Local TrackingBlock List ???");
                    return this.mMoTrackingBlockList;
                }
            }

        }
    }
}
