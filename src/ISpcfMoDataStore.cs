using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    /// <summary>
    /// This interface defines the data store used by the Micro-Orchestration.
    /// 
    ///  (Bucket)
    /// </summary>
    public interface ISpcfMoDataStore
    {
        /// <summary>
        /// Callers lock on this instance, so it must return the same object on every call.
        /// </summary>
        SpcfArrayList<SpcfMoTrackingBlock> TrackingblockList
        {
            get;
        }
    }
}
