/*
 * Keeps the shared list of tracking blocks in an ISpcfMoDataStore, creating, reusing and removing
 * blocks so that nested runs of the same micro-orchestration share one block. SetupTrackingBlock
 * normalises the command's operation and looks for an existing block, by micro-orchestration name
 * for "operation" or by entity type for "property" and "crud". It adds a new block only when none
 * matches. ClearTrackingBlock is its counterpart at the end of a run: it decrements the nest count
 * and removes the block once the count is no longer above zero. Every read or write of the list
 * locks on the list object the data store returns.
 */
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{

    /// <summary>
    /// ( Bucket )
    /// This class maintains the Micro-Orchestration tracking block store.
    /// </summary>
    public sealed class SpcfTrackingBlockManager
    {
        /// <summary>
        /// Each access goes back to TrackingblockList, and each lock is taken on the list instance
        /// returned by that call.
        /// </summary>
        private ISpcfMoDataStore mMoDataStore;

        private SpcfLogger mLogger;

        //
        // Constructor
        //--------------
        public SpcfTrackingBlockManager(ISpcfMoDataStore dataStore)
        {
            this.mLogger = SpcfLogManager.GetLogger(this.GetType());
            this.mMoDataStore = dataStore;
        }

        //
        //   Setup the tracking block in the store.
        //---------------------------------------
        public SpcfMoTrackingBlock SetupTrackingBlock(SpcfMicroOrchestrationCommand command)
        {
            mLogger.Debug("Enter: setupTrackingBlock");

            SpcfMoTrackingBlock trackingBlock = null;
            System.String operation = command.Operation;
            // A null, empty or unknown operation is treated as "operation", on the command too, so
            // the block is found by nested runs and cleared when the run ends.
            if (!"property".Equals(operation) && !"crud".Equals(operation))
            {
                operation = "operation";
                command.Operation = operation;
            }

            // Example: a "crud" command for entity type "Invoice" reuses any "property" or "crud"
            // block with that entity type, whatever its name or action. An "operation" command
            // matches only by name.
            if ("operation".Equals(operation))
            {
                trackingBlock = FindOperationTrackingBlock(command);
            }
            if ("property".Equals(operation))
            {
                trackingBlock = FindPropertyCrudTrackingBlock(command);
            }
            if ("crud".Equals(operation))
            {
                trackingBlock = FindPropertyCrudTrackingBlock(command);
            }

            // A new block starts with nest count 0 and the caller's run raises it, so a reused
            // block reaches 2 or more while an earlier run is still open.
            if (trackingBlock == null)
            {
                trackingBlock = new SpcfMoTrackingBlock(command);
                AddTrackingBlock(trackingBlock);
            }

            mLogger.Debug("Exit: setupTrackingBlock");

            return trackingBlock;
        }

        private void AddTrackingBlock(SpcfMoTrackingBlock aTrackingBlock)
        {
            // The find methods lock the same list object, so a search never iterates while a block
            // is being added or removed.
            lock (this.mMoDataStore.TrackingblockList)
            {
                this.mMoDataStore.TrackingblockList.Add(aTrackingBlock);
            }
        }

        private void RemoveTrackingBlock(SpcfMoTrackingBlock aTrackingBlock)
        {
            lock (this.mMoDataStore.TrackingblockList)
            {
                this.mMoDataStore.TrackingblockList.Remove(aTrackingBlock);
            }
        }

        //
        //   Clear the tracking block to keep the store clean.
        //---------------------------------------------------
        public bool ClearTrackingBlock(SpcfMoTrackingBlock trackingBlock)
        {
            mLogger.Debug("Enter: clearTrackingBlock");

            // Example: count 2 drops to 1, so the method returns true and keeps the block; count 1
            // drops to 0, so it removes the block and returns false. The executing flag is cleared
            // in both cases.
            trackingBlock.DecrementNestCount();
            trackingBlock.Executing = false;
            if (trackingBlock.NestCount > 0)
            {
                mLogger.Debug("Exit: clearTrackingBlock with nest count > 0");
                return true;
            }

            RemoveTrackingBlock(trackingBlock);
            mLogger.Debug("Exit: clearTrackingBlock with nest count 0");
            return false;
        }

        /// <summary>
        /// ( Mixin ( any type ) )
        /// Searches the tracking block store for an Assemble operation MO that is executing for
        ///  the input entity.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private SpcfMoTrackingBlock FindOperationTrackingBlock(SpcfMicroOrchestrationCommand command)
        {
            mLogger.Debug("Enter: findOperationTrackingBlock");
            System.String moName = command.MicroOrchestrationName;

            // The first matching block in list order is returned; blocks for "property" or "crud"
            // with the same name are ignored.
            lock (this.mMoDataStore.TrackingblockList)
            {
                ISpcfIterator<SpcfMoTrackingBlock> iterator = this.mMoDataStore.TrackingblockList.Iterator;

                while (iterator.MoveNext())
                {
                    SpcfMoTrackingBlock aTrackingBlock = iterator.Current;
                    System.String checkOperation = aTrackingBlock.Operation;
                    if ((checkOperation != null) && ("operation".Equals(checkOperation)))
                    {
                        System.String aMoName = aTrackingBlock.MicroOrchestrationName;
                        // String.Equals(null) is false, so a command with a null
                        // micro-orchestration name never reuses a block and gets a new one each
                        // time.
                        if ((aMoName != null) && (aMoName.Equals(moName)))
                        {
                            mLogger.Debug("Exit: findOperationTrackingBlock Found");
                            return aTrackingBlock;
                        }
                    }
                }
            }

            mLogger.Debug("Exit: findOperationTrackingBlock Not Found");
            return null;
        }

        /// <summary>
        /// ( Mixin ( any type ) )
        /// Searches the tracking block store for a CRUD operation MO that is executing for
        ///  the input entity.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private SpcfMoTrackingBlock FindPropertyCrudTrackingBlock(SpcfMicroOrchestrationCommand command)
        {
            mLogger.Debug("Enter: findOperationTrackingBlock");
            // Matching is by entity type alone: the command's name, action and property name are
            // not compared, so any property or crud run on the same entity type shares the block.
            System.String entityTypeString = command.EntityTypeString;

            lock (this.mMoDataStore.TrackingblockList)
            {
                ISpcfIterator<SpcfMoTrackingBlock> iterator = this.mMoDataStore.TrackingblockList.Iterator;

                while (iterator.MoveNext())
                {
                    SpcfMoTrackingBlock aTrackingBlock = iterator.Current;

                    System.String checkOperation = aTrackingBlock.Operation;
                    if (checkOperation != null)
                    {
                        // Property or CRUD MO has been an anchor for entity operation
                        //
                        if (("property".Equals(checkOperation)) || ("crud".Equals(checkOperation)))
                        {
                            System.String aMoTypeString = aTrackingBlock.EntityTypeString;
                            // A block with a null entity type never matches. If the command's
                            // entity type is null, nothing matches either, because Equals(null) is
                            // false.
                            if ((aMoTypeString != null) && (aMoTypeString.Equals(entityTypeString)))
                            {
                                mLogger.Debug("Exit: findOperationTrackingBlock Found");
                                return aTrackingBlock;
                            }
                        }
                    }
                }
            }

            mLogger.Debug("Exit: findOperationTrackingBlock Not Found");
            return null;
        }

    }

}
