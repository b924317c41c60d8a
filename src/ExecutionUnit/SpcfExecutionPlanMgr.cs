/*
 * Turns a list of micro-orchestration delegates into one merged execution plan. Initialize stores
 * the delegates and a data container; each read of ExecutionPlan then builds one individual plan
 * per delegate and asks the cache hook for a plan, and since that hook returns null here, it
 * calculates a merged plan. The merge walks the phases PreValidation, Validation, Execution and
 * PostExecution in that order and, within each phase, takes the matching entries of every
 * individual plan in delegate order, so every orchestration's pre-validation steps come before any
 * validation step. The merged plan is transactional when any individual plan is.
 */
using System;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Text.RegularExpressions;

using Intuit.Spc.Foundations.Primary.Config;
using Intuit.Spc.Foundations.Primary.ExceptionHandling;
using Intuit.Spc.Foundations.Primary.Logging;

using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.DataAccess;
using Intuit.Spc.Foundations.Subsystem.Orchestration;
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Intuit.Spc.Foundations.Subsystem.Repository;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit
{
    public class SpcfExecutionPlanMgr
    {
        //for internal microOrchestration
        internal SpcfArrayList<SpcfExecutionPlan> mIndividualExecutionPlans;
        /// <summary>
        /// Delegates set by Initialize, null until then; their array order fixes the order of
        /// entries within each phase of the merged plan.
        /// </summary>
        internal SpcfMoDelegate[] mOrchList;
        private SpcfLogger mLogger;
        /// <summary>
        /// Attached only to entries built for hand orchestrations; entries parsed from compiled
        /// plans keep a null container.
        /// </summary>
        private SpcfDataContainer mDataContainer;

        internal virtual void InitializeLogger()
        {
            mLogger = SpcfLogManager.GetLogger(typeof(SpcfExecutionPlanMgr));
        }

        public SpcfExecutionPlanMgr()
        {
            InitializeLogger();
        }

        /// <summary>
        /// Must come before reading ExecutionPlan: with no delegates,
        /// ListOfExecutionPlansFromOrchestrations returns null, CalculateExecutionPlan then returns
        /// null, and so does ExecutionPlan. Both arguments are stored by reference.
        /// </summary>
        public virtual void Initialize(SpcfMoDelegate[] orchDelegates, SpcfDataContainer dc)
        {
            mOrchList = orchDelegates;
            mDataContainer = dc;
        }

        /// <summary>
        /// Returns null on both paths in this class, so ExecutionPlan always falls through to
        /// CalculateExecutionPlan unless a subclass overrides this hook.
        /// </summary>
        protected virtual SpcfExecutionPlan RetrieveExecutionPlanFromCache()
        {
            mLogger.Debug("getExistingExecutionPlan called...return null");

            if (mOrchList == null)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Accepts any cached plan in this class; returning false would make ExecutionPlan
        /// recalculate instead.
        /// </summary>
        protected virtual bool ValidateExistingExecutionPlan(SpcfExecutionPlan ep)
        {
            mLogger.Debug("validateExistingExecutionPlan...return true");

            return true;
        }

        /// <summary>
        /// Depends on mIndividualExecutionPlans having been filled by the ExecutionPlan getter;
        /// null there gives a null result. Example: a hand orchestration A and a compiled
        /// orchestration B whose strings give Execution then Validation merge as A-PreValidation,
        /// A-Validation, B-Validation (relative 2), A-Execution, B-Execution (relative 1),
        /// A-PostExecution. Entries whose phase stayed None match no pass and are dropped.
        /// </summary>
        protected virtual SpcfExecutionPlan CalculateExecutionPlan()
        {
            if (mIndividualExecutionPlans == null)
            {
                return null;
            }

            SpcfExecutionPlan mergedExecutionPlan = new SpcfExecutionPlan();

            //we need to get the phase name,atom name,transaction state and relative for the execution plan entry
            GetEntriesForPhase(mergedExecutionPlan, SpcfMicroOrchestrationPhaseEnum.PreValidation);
            GetEntriesForPhase(mergedExecutionPlan, SpcfMicroOrchestrationPhaseEnum.Validation);
            GetEntriesForPhase(mergedExecutionPlan, SpcfMicroOrchestrationPhaseEnum.Execution);
            GetEntriesForPhase(mergedExecutionPlan, SpcfMicroOrchestrationPhaseEnum.PostExecution);
            GetTransactionable(mergedExecutionPlan);

            return mergedExecutionPlan;
        }

        /// <summary>
        /// Obtains Execution plans for requested phase.
        /// The method first retrieves individual execution plans and then submit for required phase
        /// </summary>
        /// <param name="mergedExecutionPlan">SPC execution plan</param>
        /// <param name="requestedPhase">SPC phase</param>
        /// <returns>success status</returns>
        internal virtual bool GetEntriesForPhase(SpcfExecutionPlan mergedExecutionPlan, SpcfMicroOrchestrationPhaseEnum requestedPhase)
        {
            // Walks each individual plan with First and Next, which moves that plan's own cursor;
            // Add copies each entry again, so the merged plan does not share entry objects with
            // the individual plans. Always returns true.
            for (int x = 0; x < mIndividualExecutionPlans.Size; x++)
            {
                SpcfExecutionPlan ep = mIndividualExecutionPlans.GetItem(x);
                SpcfExecutionPlanEntry epe = null;
                
                //gets the phase of the first SpcfExecutionPlanEntry of the SpcfExecutionPlan
				epe = ep.First;
				// First covers index 0, and the loop below covers the rest until Next returns
				// null.
				if (epe != null && epe.Phase == requestedPhase)
				{
					mergedExecutionPlan.Add(epe);
				}
				//getNext will return null if there are no more items
				while ((epe = ep.Next) != null)
				{
					if (epe.Phase == requestedPhase)
					{
						mergedExecutionPlan.Add(epe);
					}
				}
            }
            return true;
        }

        /// <summary>
        /// Starts from false and stops at the first individual plan whose flag is set, so one
        /// transactional orchestration makes the whole merged plan transactional; an empty list
        /// leaves false.
        /// </summary>
        internal virtual bool GetTransactionable(SpcfExecutionPlan mergedExecutionPlan)
        {
            mergedExecutionPlan.Transactionable = false;
            for (int x = 0; x < mIndividualExecutionPlans.Size; x++)
            {
                SpcfExecutionPlan ep = mIndividualExecutionPlans.GetItem(x);
                if (ep.IsTransactionable())
                {
                    mergedExecutionPlan.Transactionable = true;
                    break;
                }
            }

            return true;
        }

        protected virtual SpcfExecutionPlan GetExecutionPlanFromOrchestration(SpcfMoDelegate orchListEntry)
        {
            // A null delegate fails here with a NullReferenceException while the log message is
            // built.
            mLogger.Debug("getExecutionPlanFromOrchestration entered with orchList: " + orchListEntry.MicroOrchestrationName);

            SpcfExecutionPlan ep = new SpcfExecutionPlan();
            SpcfExecutionPlanEntry epe = null;

            // A hand orchestration yields four fixed entries, one per phase in order, with atom
            // names equal to the phase names, relative numbers 0 to 3, transaction None, the
            // shared orchestration object and the manager's data container.
            if (orchListEntry.IsHandMicroOrchestration())
            {
                ISpcfOrchestration orchObject = orchListEntry.HandMicroOrchestrationObject;

                epe = new SpcfExecutionPlanEntry();
                epe.Phase= SpcfMicroOrchestrationPhaseEnum.PreValidation;
                epe.AtomName = "PreValidation";
                epe.Transaction = SpcfMicroOrchestrationTransactionStateEnum.None;
                epe.OrchestrationName = orchListEntry.MicroOrchestrationName;
                epe.HandMicroOrchestration = true;
                epe.HandMicroOrchestrationObject = orchObject;
                epe.Relative = 0;
                epe.DataContainer = mDataContainer;
                ep.Add(epe);

                epe=new SpcfExecutionPlanEntry();
                epe.Phase=SpcfMicroOrchestrationPhaseEnum.Validation;
                epe.AtomName = "Validation";
                epe.Transaction = SpcfMicroOrchestrationTransactionStateEnum.None;
                epe.OrchestrationName = orchListEntry.MicroOrchestrationName;
                epe.HandMicroOrchestration = true;
                epe.HandMicroOrchestrationObject = orchObject;
                epe.Relative = 1;
                epe.DataContainer = mDataContainer;
                ep.Add(epe); 

                epe = new SpcfExecutionPlanEntry();
                epe.Phase = SpcfMicroOrchestrationPhaseEnum.Execution;
                epe.AtomName = "Execution";
                epe.Transaction = SpcfMicroOrchestrationTransactionStateEnum.None;
                epe.OrchestrationName = orchListEntry.MicroOrchestrationName;
                epe.HandMicroOrchestration = true;
                epe.HandMicroOrchestrationObject = orchObject;
                epe.Relative = 2;
                epe.DataContainer = mDataContainer;
                ep.Add(epe);

                epe = new SpcfExecutionPlanEntry();
                epe.Phase = SpcfMicroOrchestrationPhaseEnum.PostExecution;
                epe.AtomName = "PostExecution";
                epe.Transaction = SpcfMicroOrchestrationTransactionStateEnum.None;
                epe.OrchestrationName = orchListEntry.MicroOrchestrationName;
                epe.HandMicroOrchestration = true;
                epe.HandMicroOrchestrationObject = orchObject;
                epe.Relative = 3;
                epe.DataContainer = mDataContainer;
                ep.Add(epe);
            }
            else
            {
                // A compiled orchestration yields one entry per string in its ExecutionPlan array,
                // in array order, with fields pulled out by look-behind patterns. Example: a
                // string containing "Phase=Validation,", "Name=Load1," and "Transaction=True,"
                // gives phase Validation, atom Load1 and transaction state Transaction.
                ISpcfCompiledMicroOrchestration compiledMicroOrch = orchListEntry.MicroOrchestrationObject;
                string[] epStrings = compiledMicroOrch.ExecutionPlan;

                SpcfMatcher m = null;
	            bool success = false;
                for (int x = 0; x < epStrings.Length; x++)
                {
                    epe = new SpcfExecutionPlanEntry();
                    // The phase value must be letters followed by a comma; no match, or a word
                    // other than the four phase names, leaves the phase at None.
                    m = SpcfFactory.Instance.CreateRegexPattern("(?<=Phase=)[A-Z|a-z]+(?=,)").Matcher(epStrings[x]);
                    success = m.Find();
                    if (success)
                    {
                        string matched = null;
                        try
                        {
                            matched = m.Group(0);
                            if (matched.Equals("PreValidation"))
                            {
                                epe.Phase = SpcfMicroOrchestrationPhaseEnum.PreValidation;
                            }
                            else if (matched.Equals("Validation"))
                            {
                                epe.Phase = SpcfMicroOrchestrationPhaseEnum.Validation;
                            }
                            else if (matched.Equals("Execution"))
                            {
                                epe.Phase = SpcfMicroOrchestrationPhaseEnum.Execution;
                            }
                            else if (matched.Equals("PostExecution"))
                            {
                                epe.Phase = SpcfMicroOrchestrationPhaseEnum.PostExecution;
                            }
                        }
                        catch (SpcfIllegalStateException e)
                        {
                            // A failure reading the match is only logged, and the field keeps its
                            // earlier value.
                            mLogger.Error(e.ToString());
                        }
                    }

                    // Name takes letters and digits followed by a comma; without a match the atom
                    // name stays "DefaultAtomName".
                    m = SpcfFactory.Instance.CreateRegexPattern("(?<=Name=)[A-Z|a-z|0-9]+(?=,)").Matcher(epStrings[x]);
                    success = m.Find();
                    if (success)
                    {
                        string matched = null;
                        try
                        {
                            matched = m.Group(0);
                            epe.AtomName = matched;
                        }
                        catch (SpcfIllegalStateException e)
                        {
                            mLogger.Error(e.ToString());
                        }
                    }

                    m=SpcfFactory.Instance.CreateRegexPattern("(?<=Transaction=)[A-Z|a-z|0-9]+(?=,)").Matcher(epStrings[x]);
                    success= m.Find();
                    if (success) 
                    {
                        string matched = null;
                        try 
                        {
                            matched = m.Group(0);
                            // Only "True" marks the entry as transactional; "None", "False", any
                            // other word or no match all leave None.
                            if (matched.Equals("None"))
                            {
                                epe.Transaction = SpcfMicroOrchestrationTransactionStateEnum.None;
                            }
                            else if (matched.Equals("True"))
                            {
                                epe.Transaction = SpcfMicroOrchestrationTransactionStateEnum.Transaction;
                            }
                            else if (matched.Equals("False"))                                                
                            {
                                epe.Transaction = SpcfMicroOrchestrationTransactionStateEnum.None;
                            }

                        } 
                        catch (SpcfIllegalStateException e) 
                        {
                            mLogger.Error(e.ToString());
                        }
                    }

                    //debug break at defn level
                    m=SpcfFactory.Instance.CreateRegexPattern("(?<=DebugBreak=)[A-Z|a-z|0-9]+(?=$)").Matcher(epStrings[x]);
                    success= m.Find();
                    if (success) 
                    {
                        string matched = null;
                        try 
                        {
                            matched = m.Group(0);
                            if (matched.Equals("True")) 
                            {
                            }
                        } 
                        catch (SpcfIllegalStateException e) 
                        {
                            mLogger.Error(e.ToString());
                        }
                    }

                    epe.OrchestrationName = orchListEntry.MicroOrchestrationName;
                    // Every compiled entry points at the same compiled orchestration object as its
                    // delegate.
                    epe.CompiledMicroOrchestrationObject = orchListEntry.MicroOrchestrationObject;
                    //normalizes x so that the relative execution plan entry number will start with 1...this is what we will return to exectionunit impl
                    epe.Relative = x+1;
                    ep.Add(epe);
                }
            }

            // This walk leaves the plan's cursor past the end; later readers start with First,
            // which resets it.
            if (mLogger.IsDebugEnabled())
            {
                mLogger.Debug("ExecutionPlan is: ");
                
                //gets the first SpcfExecutionPlanEntry of the SpcfExecutionPlan
                epe = ep.First;
                if (epe != null)
                {
                    mLogger.Debug(epe.ToString());
                }
                //getNext will return null if there are no more items
                while ((epe= ep.Next) != null)
                {
                    mLogger.Debug(epe.ToString());
                }
            }
            return ep;
        }

        /// <summary>
        /// Nothing is stored between reads: each read rebuilds the individual plans from the
        /// delegates, replacing mIndividualExecutionPlans, and recalculates the merged plan.
        /// </summary>
        public virtual SpcfExecutionPlan ExecutionPlan
        {
            get
            {
				SpcfExecutionPlan  ep = null;
                //build the array of individual execution plans from the orchestrations
                mIndividualExecutionPlans=ListOfExecutionPlansFromOrchestrations;

                //here we get our execution plan from the cache
                ep = RetrieveExecutionPlanFromCache();

                // A cached plan is returned as is when valid and recalculated otherwise.
                if (ep != null)
                {
                    bool valid= ValidateExistingExecutionPlan(ep);
                    if (!valid)
                    {
                        ep = CalculateExecutionPlan();
                    }

                    return ep;
                }
                else
                {
                    ep = CalculateExecutionPlan();
                    return ep;
                }
            }
        }

        /// <summary>
        /// Returns a new list on each call, or null before Initialize supplies delegates; an empty
        /// delegate array gives an empty list, and then an empty merged plan.
        /// </summary>
        protected virtual SpcfArrayList<SpcfExecutionPlan> ListOfExecutionPlansFromOrchestrations
        {
            get
            {
				SpcfExecutionPlan ep = null;

                SpcfArrayList<SpcfExecutionPlan> individualPlans = SpcfFactory.Instance.CreateArrayList<SpcfExecutionPlan>();
                if (mOrchList == null)
                {
                    return null;
                }

                for (int x = 0; x < mOrchList.Length; x++)
                {
                    ep = GetExecutionPlanFromOrchestration(mOrchList[x]);
                    // Copies the delegate's transactional flag onto its plan, where
                    // GetTransactionable reads it back.
                    ep.Transactionable = mOrchList[x].IsTransactionable();
                    if (ep != null)
                    {
                        individualPlans.Add(ep);
                    }
                }
                return individualPlans;
            }
        }

    }

}
