/*
 * Describes one step of an execution plan: its phase, atom and orchestration names, its position
 * within its source orchestration, its transaction state, the data container it works on, and
 * either a compiled micro-orchestration or a hand-written orchestration object, with a flag
 * telling which applies. SpcfExecutionPlanMgr fills these in, and SpcfExecutionPlan.Add stores
 * entries through the copy constructor. ToString gives a one-line text form used in debug logging.
 */
using Intuit.Spc.Foundations.Portability;

using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Text.RegularExpressions;


using Intuit.Spc.Foundations.Primary.Config;
using Intuit.Spc.Foundations.Primary.ExceptionHandling;
using Intuit.Spc.Foundations.Primary.Logging;

using Intuit.Spc.Foundations.Subsystem.DataAccess;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.Orchestration;
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Intuit.Spc.Foundations.Subsystem.Repository;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit
{
	public class SpcfExecutionPlanEntry
	{
		private SpcfMicroOrchestrationTransactionStateEnum mTransaction;
		private SpcfMicroOrchestrationPhaseEnum mPhase;
		private string mOrchestrationName;
		private string mAtomName;
		private ISpcfCompiledMicroOrchestration mCompiledMicroOrch;
		private int mRelative;
		private SpcfDataContainer mDataContainer;
		private bool mHandMicroOrchestration;
		private ISpcfOrchestration mHandMicroOrchestrationObject;

		/// <summary>
		/// Defaults give phase and transaction None, placeholder names, relative 0 and no attached
		/// objects; a phase left at None keeps the entry out of the merged plan that
		/// SpcfExecutionPlanMgr builds.
		/// </summary>
		public SpcfExecutionPlanEntry()
		{
			mTransaction = SpcfMicroOrchestrationTransactionStateEnum.None;
			mPhase = SpcfMicroOrchestrationPhaseEnum.None;
			mOrchestrationName = "DefaultOrchestration";
			mAtomName = "DefaultAtomName";
			mRelative = 0;
			mCompiledMicroOrch = null;
			mHandMicroOrchestrationObject = null;
			mHandMicroOrchestration = false;
			mDataContainer = null;
		}

		/// <summary>
		/// Names are copied with string.Copy, which throws ArgumentNullException if either name was
		/// set to null; the compiled orchestration, the hand orchestration object and the data
		/// container are shared by reference with the source entry.
		/// </summary>
		public SpcfExecutionPlanEntry(SpcfExecutionPlanEntry x)
		{
			mTransaction = x.mTransaction;
			//set phase
			mPhase = x.mPhase;
			mOrchestrationName = string.Copy(x.mOrchestrationName);
			mAtomName = string.Copy(x.mAtomName);
			mRelative = x.mRelative;
			mCompiledMicroOrch = x.mCompiledMicroOrch;
			mHandMicroOrchestrationObject = x.mHandMicroOrchestrationObject;
			mHandMicroOrchestration = x.mHandMicroOrchestration;
			mDataContainer = x.mDataContainer;
		}

		public virtual bool IsHandMicroOrchestration()
		{
			return mHandMicroOrchestration;
		}

		/// <summary>
		/// Builds text such as "Atom=Load1 relative number=2 Phase=Validation", starting with
		/// "Phase Method=" instead for hand entries; a phase outside the five listed values leaves
		/// nothing after "Phase=".
		/// </summary>
		public override string ToString()
		{
			string retString = null;
			if (this.IsHandMicroOrchestration())
			{
				retString = "Phase Method=";
			}
			else
			{
				retString = "Atom=";
			}

			retString += mAtomName;

			retString += " relative number=";
			retString += mRelative;

			retString += " Phase=";
			if (mPhase == SpcfMicroOrchestrationPhaseEnum.None)
			{
				retString += "None";
			}
			else if (mPhase == SpcfMicroOrchestrationPhaseEnum.PreValidation)
			{
				retString += "PreValidation";
			}
			else if (mPhase == SpcfMicroOrchestrationPhaseEnum.Validation)
			{
				retString += "Validation";
			}
			else if (mPhase == SpcfMicroOrchestrationPhaseEnum.Execution)
			{
				retString += "Execution";
			}
			else if (mPhase == SpcfMicroOrchestrationPhaseEnum.PostExecution)
			{
				retString += "PostExecution";
			}
            
			return retString;
		}

		public virtual string AtomName
		{
			get
			{
				return mAtomName;
			}
			set
			{
				mAtomName = value;
			}
		}

		public virtual string OrchestrationName
		{
			get
			{
				return mOrchestrationName;
			}
			set
			{
				mOrchestrationName = value;
			}
		}

		public virtual SpcfMicroOrchestrationPhaseEnum Phase
		{
			get
			{
				return mPhase;
			}
			set
			{
				mPhase = value;
			}
		}

		/// <summary>
		/// Position within the source orchestration: 0 to 3 for hand entries and 1-based string
		/// order for compiled ones, as set by SpcfExecutionPlanMgr.
		/// </summary>
		public virtual int Relative
		{
			get
			{
				return mRelative;
			}
			set
			{
				mRelative = value;
			}
		}

		public virtual SpcfMicroOrchestrationTransactionStateEnum Transaction
		{
			get
			{
				return mTransaction;
			}
			set
			{
				mTransaction = value;
			}
		}

		public virtual ISpcfCompiledMicroOrchestration CompiledMicroOrchestrationObject
		{
			get
			{
				return mCompiledMicroOrch;
			}
			set
			{
				mCompiledMicroOrch = value;
			}
		}


		public virtual SpcfDataContainer DataContainer
		{
			get
			{
				return mDataContainer;
			}
			set
			{
				mDataContainer = value;
			}
		}


        /// <summary>
        /// Write-only; the value is read back through IsHandMicroOrchestration and selects the
        /// prefix used in ToString.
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




	}
}
