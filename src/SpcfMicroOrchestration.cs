/*
 * Coordinates the running of micro-orchestrations. Initialize builds the tracking block manager,
 * the execution unit factory and the metadata cache, and registers the process-wide property and
 * CRUD logic delegates; it must run first because every other path uses the logger and helpers it
 * creates. ExecuteSync checks authorization and sets up a tracking block for the command. It then
 * builds the delegate list (for CRUD commands by joining the lists of every type in the
 * specialization closure), runs the execution unit and clears the tracking block according to the
 * operation type. ExecuteAsync hands a similar setup to a runnable on a new thread when
 * asynchronous support is configured, and otherwise runs synchronously; it returns a token whose
 * execution unit Status and Cancel read. The static delegates and mutex are shared by all
 * instances.
 */
using System;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.SubsystemSpecific.Orchestration;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Primary.Config;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit;
using Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Intuit.Spc.Foundations.Subsystem.Repository;
using Intuit.Spc.Foundations.Component.Access;
using Intuit.Spc.Foundations.Portability.Threading;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    ///Top level class to orchestrate micro-orchestrations. This class
    ///is the manager of all micro-orchestrations. All access to micro-orchestration
    ///must go through this class.
    public class SpcfMicroOrchestration : ISpcfMicroOrchestration
    {
        /// <summary>
        /// Static, so Initialize and Uninitialize on any instance are serialized against each
        /// other; the delegate registrations they touch are process-wide.
        /// </summary>
        private static readonly Object sMutex = new Object();
        private static SpcfFactory sFactory = SpcfFactory.Instance;
        /// <summary>
        /// Non-null only after this class has created and registered the property logic delegate.
        /// Initialize uses it to tell its own earlier registration apart from one made elsewhere.
        /// </summary>
        private static SpcfPropertyLogicDelegate sPropertyLogicDelegate = null;
        /// <summary>
        /// Set only after SpcfRepository.InitializeCrudDelegate has returned, and read by
        /// Initialize in the same way as sPropertyLogicDelegate.
        /// </summary>
        private static SpcfCrudLogicDelegate sCrudLogicDelegate = null;
        /// <summary>
        /// Public, and assigned only in Initialize, so it is null until then.
        /// </summary>
        public SpcfTrackingBlockManager mTrackingBlockMgr;
        private SpcfMoExecutionUnitFactory mExecutionUnitFactory;
        private SpcfLogger mLogger;
        private SpcfMoMetaDataCache mMoMetaDataCache;

        public SpcfMicroOrchestration()
        {
        }

        /**
         * Initialize micro-orchestration manager.
         */
        public virtual void Initialize()
        {
            // The logger is created before anything else because LogTrace and every later log call
            // dereference mLogger.
            InitializeLogger();
            LogTrace("Enter: SpcfMicroOrchestration initialize");

            lock (sMutex)
            {
                // Each Initialize creates a fresh data store and tracking block manager, replacing
                // the manager from any earlier Initialize on this instance.
                ISpcfMoDataStore store = new SpcfMoDataStore();
                mTrackingBlockMgr = new SpcfTrackingBlockManager(store);
                // create helper classes
                mExecutionUnitFactory = new SpcfMoExecutionUnitFactory();
                mMoMetaDataCache = new SpcfMoMetaDataCache();

                // initialize cache
                mMoMetaDataCache.InitializeCache();

                // There are three cases. A delegate that is registered while this class holds none
                // came from elsewhere, so initialization fails. If none is registered, this class
                // creates and registers one. If one is registered and sPropertyLogicDelegate is
                // already set, an earlier Initialize did it and nothing changes. Because the
                // statics outlive Uninitialize, a second Initialize falls into that last case.
                if (SpcfEntityInfo.IsPropertyLogicDelegateSet() && sPropertyLogicDelegate == null)
                {
                    String message = "Property Logic delegate already registered";
                    mLogger.Info(message);
                    LogTrace("Exit: Throwing SpcfMicroOrchestrationInitException exception");
                    // The helpers created above stay assigned even though initialization fails
                    // here.
                    throw new SpcfMicroOrchestrationInitException(message);
                }
                else if (!SpcfEntityInfo.IsPropertyLogicDelegateSet())
                {
                    sPropertyLogicDelegate = new SpcfPropertyLogicDelegate();
                    EntityHelper.InitializePropertyLogicDelegate(sPropertyLogicDelegate);
                }
                
                // Set up the Property and Crud Logic delegates.
                if (SpcfRepository.IsCrudDelegateSet() && sCrudLogicDelegate == null)
                {
                    String message = "CRUD Logic delegate already registered";
                    mLogger.Info(message);
                    LogTrace("Exit: Throwing SpcfMicroOrchestrationInitException exception");
                    throw new SpcfMicroOrchestrationInitException(message);
                }
                else if (!SpcfRepository.IsCrudDelegateSet())
                {
                    SpcfCrudLogicDelegate localProxy = new SpcfCrudLogicDelegate();
                    SpcfRepository.InitializeCrudDelegate(localProxy);
                    // Recorded only after registration returns, so a throwing
                    // InitializeCrudDelegate leaves sCrudLogicDelegate null.
                    sCrudLogicDelegate = localProxy;
                }
            }

            // message for log
            String msg = "Micro-Orchestration Manager started";
            mLogger.Info(msg);

            LogTrace("Exit: SpcfMicroOrchestration initialize");
        }

        /// <summary>
        /// Only logs and resets the metadata cache; the static delegates stay registered and the
        /// other helpers stay assigned. Requires a prior Initialize, since mLogger and
        /// mMoMetaDataCache are set there.
        /// </summary>
        public virtual void Uninitialize()
        {
            lock (sMutex)
            {
                // message for log
                String msg = "Micro-Orchestration Manager stopped";
                mLogger.Info(msg);

                mMoMetaDataCache.ResetCache();
            }
        }

        private void InitializeLogger()
        {
            mLogger = SpcfLogManager.GetLogger(typeof(SpcfMicroOrchestration));
        }

        /// <summary>
        /// Checks the command with SpcfParamValidator, then hands off to the overridable
        /// ExecuteSyncImpl, which holds all the execution logic.
        /// </summary>
        public virtual void ExecuteSync(SpcfMicroOrchestrationCommand command)
        {
            SpcfParamValidator.CheckIsNotNull(command, "command", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);

            ExecuteSyncImpl(command);
        }

        /// <summary>
        /// Validates like ExecuteSync. When asynchronous support is off, the returned token
        /// describes a run that has already finished.
        /// </summary>
        public virtual SpcfMicroOrchestrationToken ExecuteAsync(SpcfMicroOrchestrationCommand command)
        {
            SpcfParamValidator.CheckIsNotNull(command, "command", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);

            SpcfMicroOrchestrationToken token = ExecuteAsyncImpl(command);
            return token;
        }

        public virtual void Cancel(SpcfMicroOrchestrationToken token)
        {
            SpcfParamValidator.CheckIsNotNull(token, "token", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);

            CancelImpl(token);
        }

        /// <summary>
        /// The status comes back as a copy made by StatusImpl.
        /// </summary>
        public virtual ISpcfStatus Status(SpcfMicroOrchestrationToken token)
        {
            SpcfParamValidator.CheckIsNotNull(token, "token", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);

            ISpcfStatus status = StatusImpl(token);
            return status;
        }

        /// <summary>
        /// All three arguments are checked, then the answer comes from the metadata cache via
        /// HasPropertyMicroOrchestrationImpl.
        /// </summary>
        public virtual bool HasPropertyMicroOrchestration(
                String entityTypeName,
                String propertyName,
                String action)
        {
            SpcfParamValidator.CheckIsNotNull(entityTypeName, "entityTypeName", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);
            SpcfParamValidator.CheckIsNotNull(propertyName, "propertyName", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);
            SpcfParamValidator.CheckIsNotNull(action, "action", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);

            bool status = HasPropertyMicroOrchestrationImpl(entityTypeName, propertyName, action);
            return status;
        }

        public virtual bool HasCrudMicroOrchestration(
                String entityTypeName,
                String action)
        {
            SpcfParamValidator.CheckIsNotNull(entityTypeName, "entityTypeName", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);
            SpcfParamValidator.CheckIsNotNull(action, "action", 0, 0, SpcfArchitectureModuleEnum.MicroOrchestration.Id);

            bool status = HasCrudMicroOrchestrationImpl(entityTypeName, action);
            return status;
        }

        /// <summary>
        /// Reports whether the metadata cache holds a CRUD orchestration for this entity type and
        /// action, and logs the outcome at trace level.
        /// </summary>
        protected virtual bool HasCrudMicroOrchestrationImpl(
                String entityTypeName,
                String action)
        {
            LogTrace("Enter: hasCrudMicroOrchestrationImpl");

            bool exists = mMoMetaDataCache.HasCrudOrchestration(entityTypeName, action);

            if (!exists)
            {
                LogTrace("Exit: hasCrudMicroOrchestrationImpl false");
                return false;
            }
            LogTrace("Exit: hasCrudMicroOrchestrationImpl true");
            return true;
        }

        protected virtual bool HasPropertyMicroOrchestrationImpl(
                String entityTypeName,
                String propertyName,
                String action)
        {
            LogTrace("Enter: hasPropertyMicroOrchestrationImpl");
            // The cache takes the property name first and the entity type second, unlike this
            // method's own parameter order.
            bool exists = mMoMetaDataCache.HasPropertyOrchestration(
                    propertyName, entityTypeName, action);
            if (!exists)
            {
                LogTrace("Exit: hasPropertyMicroOrchestrationImpl false");
                return false;
            }
            LogTrace("Exit: hasPropertyMicroOrchestrationImpl true");
            return true;
        }

        /**
         * Always update entity. Synchronous implementation of ExecuteSync.
         */
        protected virtual void ExecuteSyncImpl(SpcfMicroOrchestrationCommand command)
        {
            LogTrace("Enter: executeSyncImpl");

            // handle authorization check if authorization is configured
            AuthorizationCheck(command);

            // The log name is the micro-orchestration name only for the operation "operation"; for
            // "crud", "property" or a null operation the entity type string is used instead. It is
            // captured here, before the CRUD loop below rewrites EntityTypeString.
            String name = command.MicroOrchestrationName;
            String operation = command.Operation;
            if (operation == null || !"operation".Equals(operation))
            {
                name = command.EntityTypeString;
            }
            // With debug logging on, this logs for example "Starting execute (sync) of crud
            // Micro-Orchestration: Invoice".
            LogMoExecute(name, operation, true, true);

            //
            // region  setup TrackingBlock
            //
            SpcfMoTrackingBlock trackingBlock = mTrackingBlockMgr.SetupTrackingBlock(command);

            // The execution unit is built from the command as it is now, before the CRUD loop
            // changes its EntityTypeString.
            SpcfMoEuManager executionUnit = mExecutionUnitFactory.CreateExecutionUnit(command);

            // get delegate array
            SpcfMoDelegate[] delegateArray = null;

            // A CRUD command must be an SpcfCrudLogicCommand. Otherwise the cast throws before the
            // try block, so the catch handlers below never see it.
            if ("crud".Equals(operation))
            {
                SpcfCrudLogicCommand cmd = (SpcfCrudLogicCommand)command;
                //use set to avoid duplication
                SpcfList<String> set = cmd.SpecializationClosure;

                ISpcfIterator<String> iter = set.Iterator;
                SpcfMoDelegate[] partial = null;
                int startBaseIndex = 0;
                // closurePosition is 1-based over the specialization closure. startBaseIndex is
                // fixed on the first pass and names the position whose delegate list gets
                // base-first reordering.
                int closurePosition = 1;
                while (iter.HasNext())
                {
                    String s = iter.Next();
                    // The command is rewritten for each closure type so that CreateDelegateList
                    // returns that type's delegates; after the loop it keeps the last type in the
                    // closure.
                    cmd.EntityTypeString = s;
                    //get the delegate list for each orchestration 
                    partial = mExecutionUnitFactory.CreateDelegateList(cmd);
                    //if this is the first type of entity, we need to find out if base type is an entity or custom entity
                    if (closurePosition == 1)
                    {
                        // If the first type resolves to SpcfEntity itself, the reordering is
                        // applied to the second type's list; otherwise it is applied to the first
                        // type's list. For a closure [SpcfEntity type, X, Y] that is X at position
                        // 2, and for [X, Y] it is X at position 1.
                        if (SpcfEntityNamesAndTypes.GetTypeFromTypeString(s, false) == typeof(SpcfEntity))
                        {
                            //starts with base type Entity
                            startBaseIndex = 2;
                        }
                        else
                        {
                            //starts with base type CustomEntity
                            startBaseIndex = 1;
                        }
                    }
                    if (closurePosition == startBaseIndex)
                    {
                        //re-ordering to make sure orchestration on Entity base type is executed first
                        partial = OrderDelegateListForBase(partial);
                    }
                    
                    // Lists are appended in closure order; for example, a first list of 2
                    // delegates and a second of 3 give 5, with the second list's delegates at
                    // indexes 2 to 4. If the closure is empty, the loop never runs and
                    // delegateArray is still null when it reaches executionUnit.Initialize.
                    if (delegateArray == null)
                    {
                        delegateArray = partial;
                    }
                    else
                    {
                        //concatenate arrays
                        int lenA = delegateArray.Length;
                        int lenB = partial.Length;

                        SpcfMoDelegate[] newDelegateArray = new SpcfMoDelegate[lenA + lenB];

                        for (int i = 0; i < lenA; i++)
                        {
                            newDelegateArray[i] = delegateArray[i];
                        }
                        for (int j = lenA, k = 0; j < lenA + lenB; j++, k++)
                        {
                            newDelegateArray[j] = partial[k];
                        }

                        delegateArray = newDelegateArray;
                    }
                    closurePosition++;
                }

            }
            else
            {
                // Every non-CRUD operation uses the single list for the command's own type, with
                // no reordering.
                delegateArray = mExecutionUnitFactory.CreateDelegateList(command);
            }

            // Only this block is guarded: on any exception the tracking block is cleared before
            // the error propagates.
            try
            {
                // execute execution unit
                trackingBlock.IncrementNestCount();
                trackingBlock.Executing = true;

                executionUnit.Initialize(delegateArray);
                executionUnit.RunOrchestrationPart1();
            }
            catch (SpcfMicroOrchestrationFailedException mofe)
            {
                // SpcfMicroOrchestrationFailedException and SpcfValidationException are rethrown
                // unchanged with throw;, which keeps their stack traces.
                mTrackingBlockMgr.ClearTrackingBlock(trackingBlock);

                String msg = "SpcfMicroOrchestrationFailedException during execution of Micro-Orchestration " + name;
                LogTrace(msg);
                mLogger.Error(msg);
                mLogger.Error(mofe);
                // rethrow the same exception
                throw;
            }
            catch (SpcfValidationException mve)
            {
                mTrackingBlockMgr.ClearTrackingBlock(trackingBlock);

                String msg = "SpcfValidationException during execution of Micro-Orchestration " + name;
                LogTrace(msg);
                mLogger.Error(msg);
                mLogger.Error(mve);
                // rethrow the same exception
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is wrapped, with the original kept as the inner exception,
                // so errors from the run reach callers only as the two types above.
                mTrackingBlockMgr.ClearTrackingBlock(trackingBlock);

                String msg = "Exception during execution of Micro-Orchestration " + name;
                LogTrace(msg);
                mLogger.Error(msg);
                mLogger.Error(e);

                throw new SpcfMicroOrchestrationFailedException(msg, e);
            }
                
            // On success, whether the tracking block is cleared depends on the operation. Special
            // property commands clear it and use the result to set PropertyProcessing. Special
            // CRUD commands and every "operation" command clear it. Non-special property or CRUD
            // commands leave it in place.
            String commandOperation = command.Operation;
            if (command.IsSpecial() && commandOperation != null && "property".Equals(commandOperation))
            {
                // depending on the top orchestration status, we would know that we need to commit or continue
                bool cont = mTrackingBlockMgr.ClearTrackingBlock(trackingBlock);

                // set data
                if (cont)
                {
                    // A true result from ClearTrackingBlock maps to "continue" and a false result
                    // to "commit".
                    command.PropertyProcessing = "continue";
                }
                else
                {
                    command.PropertyProcessing = "commit";
                }
            }

            if (command.IsSpecial() && commandOperation != null && "crud".Equals(commandOperation))
            {
                mTrackingBlockMgr.ClearTrackingBlock(trackingBlock);
            }

            if (commandOperation != null && "operation".Equals(commandOperation))
            {
                mTrackingBlockMgr.ClearTrackingBlock(trackingBlock);
            }

            // The completion line is logged only on success, because failures leave through the
            // catch blocks.
            LogMoExecute(name, operation, false, true);

            LogTrace("Exit: executeSyncImpl");
        }

        /// <summary>
        /// Moves the first delegate whose Extending is null, empty or the string "null" to the
        /// front and keeps the others in their order. For [A extending X, B with Extending null, C]
        /// the result is [B, A, C]. If no such delegate exists, or it is already at index 0, the
        /// same array is returned unchanged; an empty array is returned as is.
        /// </summary>
        protected virtual SpcfMoDelegate[] OrderDelegateListForBase(SpcfMoDelegate[] aDelegateList)
        {
            int length = aDelegateList.Length;
            int indexForBase = 0;
            SpcfMoDelegate spcfDelegate = null;

            for (int i = 0; i < length; i++)
            {
                spcfDelegate = aDelegateList[i];
                // if the extending field of a MO is null, i.e. there is a MO of the base only
                // if the extending field of a MO is "null", i.e. the meta data provided by client explicitly indicates there is no inheritance
                if (spcfDelegate.Extending == null ||
                    spcfDelegate.Extending.Equals("") ||
                    spcfDelegate.Extending.Equals("null"))
                {
                    indexForBase = i;
                    break;
                }
            }

            //the delegate list doesn't contain orchestration directly on the base type
            if (indexForBase == 0) { return aDelegateList; }

            // A new array is built, so the caller's partial list is replaced rather than modified.
            SpcfMoDelegate[] sortedArray = new SpcfMoDelegate[length];
            sortedArray[0] = aDelegateList[indexForBase];

            int index = 1;
            for (int i = 0; i < length; i++)
            {
                if (indexForBase != i)
                {
                    sortedArray[index++] = aDelegateList[i];
                }
            }
            return sortedArray;
        }



        /**
         * Always update entity.
         *
         * @param command
         *            - The command describing what micro-orchestration to execute
         * @return a handle to a future object. The handle can be used to
         *         cancel the future object or to get its status.
         * @exception SpcfMicroOrchestrationFailedException
         *                is thrown if the execution man cannot execute.
         * @exception SpcfValidationException
         *                is thrown if command is not valid
         */
        protected virtual SpcfMicroOrchestrationToken ExecuteAsyncImpl(SpcfMicroOrchestrationCommand command)
        {
            // Authorization is checked here even when the call falls back to ExecuteSyncImpl,
            // which then checks it again.
            LogTrace("Enter: executeAsyncImpl");

            // handle authorization check if authorization is set up
            AuthorizationCheck(command);

            // These defaults are what the synchronous fallback returns: Token 0 and no thread or
            // execution unit.
            SpcfMicroOrchestrationToken returnToken = new SpcfMicroOrchestrationToken();
            returnToken.Token = 0;
            returnToken.Thread = null;

            // invoke the syncronous version if asynchronous support
            // is not configured
            if (!SpcfMicroOrchestrationProperties.Instance.HasAsyncSupport())
            {
                ExecuteSyncImpl(command);
                return returnToken;
            }

            String name = command.MicroOrchestrationName;
            String operation = command.Operation;
            if (operation == null || !"operation".Equals(operation))
            {
                name = command.EntityTypeString;
            }
            LogMoExecute(name, operation, true, true);

            //
            // region  setup TrackingBlock
            //
            SpcfMoTrackingBlock trackingBlock = mTrackingBlockMgr.SetupTrackingBlock(command);


            // Unlike ExecuteSyncImpl, the delegate list comes from one CreateDelegateList call
            // even for CRUD commands, with no closure walk or base reordering.
            SpcfMoEuManager executionUnit = mExecutionUnitFactory.CreateExecutionUnit(command);

            // get delegate array
            SpcfMoDelegate[] delegateArray = mExecutionUnitFactory.CreateDelegateList(command);

            // The runnable receives the unit, the delegates, the tracking block, the command and a
            // completion handler; this method neither runs the unit nor clears the tracking block.
            SpcfRunnableExecutionUnit executionUnitRunnable = new SpcfRunnableExecutionUnit(this);
            executionUnitRunnable.DelegateList = delegateArray;
            executionUnitRunnable.ExecutionUnit = executionUnit;
            executionUnitRunnable.TrackingBlock = trackingBlock;
            executionUnitRunnable.Command = command;

            // The token keeps the execution unit because StatusImpl and CancelImpl reach the run
            // through its DataContainer, and only this threaded path sets it.
            returnToken.ExecutionUnit = executionUnit;

            SpcfMoEuCompletionHandler completionHandler = new SpcfMoEuCompletionHandler();
            executionUnitRunnable.CompletionHandler = completionHandler;


            // start the thread
            SpcfThread thread = sFactory.CreateThread();
            returnToken.Thread = thread;

            thread.Start(executionUnitRunnable);

            // Token holds the thread id only after Start returns; before that it is 0.
            returnToken.Token = thread.Id;
            LogDebug("Started Execution Unit in thread: " + thread.Id);
            // Passing before false with sync false logs "Started execute (async) ...", since the
            // run has only been launched.
            LogMoExecute(name, operation, false, false);
            LogTrace("Exit: executeAsyncImpl");
            return returnToken;
        }

        /**
          * Checks that the command's authorization token is permitted.
          */

        private bool AuthorizationCheck(SpcfMicroOrchestrationCommand command)
        {
            // Returns true whenever it returns at all. A denied permission throws
            // SpcfAuthorizationFailedException instead, and callers ignore the return value.
            bool authorized = true;
            // make sure something is set up and we are not in debug mode (authorizationToken is null)
            String authorizationToken = command.AuthorizationToken;
            // A null, empty or "null" token skips the permission check entirely.
            if (authorizationToken != null
                    && !authorizationToken.Equals("")
                    && !authorizationToken.Equals("null"))
            {
                if (!SpcfAuthorizationManager.CheckPermission(new SpcfPermission(authorizationToken)))
                {
                    String msg = "MicroOrchestration is not authorized to execute for " + authorizationToken;

                    SpcfAuthorizationFailedException e =
                            new SpcfAuthorizationFailedException(msg);
                    LogTrace(msg);
                    mLogger.Error(msg);
                    mLogger.Error(e);
                    throw e;
                }
            }
            return authorized;
        }

        /// <summary>
        /// Requires token.ExecutionUnit to be set, which only the threaded path of ExecuteAsyncImpl
        /// does.
        /// </summary>
        private ISpcfStatus StatusImpl(SpcfMicroOrchestrationToken token)
        {
            // get status from execution manager
            ISpcfStatus status = token.ExecutionUnit.DataContainer.ISpcfStatus;
            // make copy of status (since only the reference has been returned in
            // the line above)
            SpcfStatus returnStatus = status.CopySpcfStatus();

            return returnStatus;
        }

        private void CancelImpl(SpcfMicroOrchestrationToken token)
        {
            // command cancel to execution manager
            SpcfMoEuStatus status = token.ExecutionUnit.DataContainer.ExecutionUnitStatus;
            // Cancellation only sets the terminate command on the unit's status; the thread itself
            // is not touched here.
            status.SetCommandTerminate();
        }

        /// <summary>
        /// Builds a debug line from three parts. For example, ("Invoice", "crud", false, true)
        /// gives "Completed execute (sync) of crud Micro-Orchestration: Invoice". A null type adds
        /// nothing between "of " and the label.
        /// </summary>
        private void LogMoExecute(String name, String type, bool before, bool sync)
        {
            String ret = "";
            if (before)
            {
                ret = "Starting execute ";
            }
            else
            {
                if (sync)
                {
                    ret = "Completed execute ";
                }
                else
                {
                    ret = "Started execute ";
                }
            }

            if (sync)
            {
                ret += "(sync) ";
            }
            else
            {
                ret += "(async) ";
            }

            ret += "of ";
            ret += type;
            ret += " Micro-Orchestration: ";
            ret += name;

            LogDebug(ret);
        }

        /// <summary>
        /// Both log helpers need mLogger, so they work only after Initialize; the level check skips
        /// the call when that level is off.
        /// </summary>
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

    }
}
