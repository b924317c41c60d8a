/*
 * Keeps an ordered list of execution plan entries with one shared cursor: First resets it to 0,
 * Next advances it, and GetByIndex moves it to a valid index. Because the cursor lives in the
 * plan, two interleaved walks over the same plan disturb each other. A separate flag records
 * whether the plan is transactional.
 */
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Primary.Logging;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit
{
	public class SpcfExecutionPlan
	{
		private SpcfFactory mFactory;
		private SpcfArrayList<SpcfExecutionPlanEntry> mExecutionPlanArray;
		private int mIndex;
		private SpcfLogger mLogger;
		private bool mTransactionable;
        
		internal virtual void InitializeLogger()
		{
			mLogger = SpcfLogManager.GetLogger(typeof(SpcfExecutionPlan));
		}

		public SpcfExecutionPlan()
		{
			if (mFactory == null)
			{
				mFactory = SpcfFactory.Instance;
			}
			if (mExecutionPlanArray == null)
			{
				mExecutionPlanArray = mFactory.CreateArrayList<SpcfExecutionPlanEntry>();
			}
			InitializeLogger();
		}

		public virtual bool Add(SpcfExecutionPlanEntry epe)
		{
			mLogger.Debug("Adding entry: " + epe.ToString());
			// Stores a copy made by the entry's copy constructor, so later changes to the fields
			// of the caller's entry do not reach the plan.
			mExecutionPlanArray.Add(new SpcfExecutionPlanEntry(epe));
			return true;
		}

		public virtual bool Clear()
		{
			mLogger.Debug("clear called");
			mExecutionPlanArray.Clear();
			return true;
		}

		public virtual SpcfExecutionPlanEntry GetByIndex(int index)
		{
			SpcfExecutionPlanEntry epe = null;
			// An index below 0, or at or beyond Size, returns null and leaves the cursor where it
			// was.
			if (index < 0)
			{
			}
			else if (index >= mExecutionPlanArray.Size)
			{
			}
			else
			{
				mIndex = index;
				epe = mExecutionPlanArray.GetItem(index);
			}
			return epe;
		}

		public virtual bool IsTransactionable()
		{
			return mTransactionable;
		}

		public virtual SpcfExecutionPlanEntry First
		{
			get
			{
				mIndex = 0;
				SpcfExecutionPlanEntry epe = null;
				int size = mExecutionPlanArray.Size;
				if (size < (mIndex + 1))
				{
					mLogger.Info("getFirst returning null (meaning that no entries exist in the execution plan)");
					return null;
				}
				epe = mExecutionPlanArray.GetItem(mIndex);
				return epe;
			}
		}

		public virtual SpcfExecutionPlanEntry Next
		{
			get
			{
				// The cursor keeps advancing past the end: with 2 entries, First gives index 0,
				// Next gives index 1, the next Next returns null at index 2, and further calls
				// keep counting up.
				mIndex++;
				SpcfExecutionPlanEntry epe = null;
				if (mExecutionPlanArray.Size < (mIndex + 1))
				{
					return null;
				}
				epe = mExecutionPlanArray.GetItem(mIndex);
				return epe;
			}
		}

		public virtual int Index
		{
			get
			{
				return mIndex;
			}
		}

		public virtual int Size
		{
			get
			{
				return mExecutionPlanArray.Size;
			}
		}

		/// <summary>
		/// Write-only; the value is read back through IsTransactionable.
		/// </summary>
		public virtual bool Transactionable
		{
            
			set
			{
				mTransactionable = value;
			}
            
		}
	}
}
