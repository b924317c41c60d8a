using System;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Intuit.Spc.Foundations.Portability.Util;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit
{
    /// <summary>
    /// The Micro-Orchestration Execution Unit status.
    /// <p/>
    /// This class is used internally by the {@link ISpcfMoSingleExecutionUnit}
    /// class to keep track of the current status of the Execution Unit hosting
    /// many Micro-orchestrations.
    /// </summary>
    public class SpcfMoEuStatus
    {
        /// <summary>
        /// The command.
        /// </summary>
        private Action mCommand;

        /// <summary>
        /// The total atom count.
        /// </summary>
        private int mTotalAtomCount = 0;

        /// <summary>
        /// The current atom.
        /// </summary>
        private int mCurrentAtom = 0;

        /// <summary>
        /// The time started.
        /// </summary>
        private long mTimeStarted = 0;

        /// <summary>
        /// The time ended.
        /// </summary>
        private long mTimeEnded = 0;

        //Object to keep track of the current phase being executed
        private SpcfMicroOrchestrationPhaseEnum mCurrentPhase;

        /// <summary>
        /// Default Constructor for the SpcfMoEuStatus
        /// </summary>
        public SpcfMoEuStatus()
        {
        }

        /// <summary>
        /// Method which checks the command value to see if an external 
        /// entity has requested that this execution unit is to be terminated.
        /// </summary>
        /// <returns>True if caller has requested termination, else False</returns>
        public virtual bool CheckActionTerminate()
        {
            // Only Terminate counts; None and QueryDetails both let the run go on.
            if (mCommand == Action.Terminate)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Store time ended for the orchestration.
        /// </summary>
        public virtual void SetTimeEnded()
        {
            // The value is milliseconds from the shared calendar, the same unit the runtime writes
            // to the status entries.
            mTimeEnded = SpcfCalendar.Now.TimeInMilliseconds;
        }

        /// <summary>
        /// Store time started for the orchestration.
        /// </summary>
        public virtual void SetTimeStarted()
        {
            mTimeStarted = SpcfCalendar.Now.TimeInMilliseconds;
        }

        /// <summary>
        /// Mark the current execution phase as 'none' meaning we are not 
        /// doing anything 
        /// </summary>
        public virtual void SetCurrentPhaseNone()
        {
            mCurrentPhase = SpcfMicroOrchestrationPhaseEnum.None;
        }

        /// <summary>
        /// Mark the current execution phase as 'PreValidation'
        /// </summary>
        public virtual void SetCurrentPhasePreValidation()
        {
            mCurrentPhase = SpcfMicroOrchestrationPhaseEnum.PreValidation;
        }

        /// <summary>
        /// Mark the current execution phase as 'Validation'
        /// </summary>
        public virtual void SetCurrentPhaseValidation()
        {
            mCurrentPhase = SpcfMicroOrchestrationPhaseEnum.Validation;
        }

        /// <summary>
        /// Mark the current execution phase as 'Execution'
        /// </summary>
        public virtual void SetCurrentPhaseExecution()
        {
            mCurrentPhase = SpcfMicroOrchestrationPhaseEnum.Execution;
        }

        /// <summary>
        /// Mark the current execution phase as 'PostExecution'
        /// </summary>
        public virtual void SetCurrentPhasePostExecution()
        {
            mCurrentPhase = SpcfMicroOrchestrationPhaseEnum.PostExecution;
        }

        /// <summary>
        /// Sets the command to action to 'None'
        /// </summary>
        public virtual void SetCommandNone()
        {
            mCommand = Action.None;
        }

        /// <summary>
        /// Sets the command to action to 'QueryDetails'
        /// </summary>
        public virtual void SetCommandQueryDetails()
        {
            mCommand = Action.QueryDetails;
        }

        /// <summary>
        /// Sets the command to action to 'Terminate'
        /// </summary>
        public virtual void SetCommandTerminate()
        {
            mCommand = Action.Terminate;
        }

        /// <summary>
        /// Gets the time ended.
        /// </summary>
        /// <returns>the mTimeEnded</returns>
        public virtual long TimeEnded
        {
            get
            {
                // Zero means not yet set, so reading this before the run ends stores the current
                // time, and later readings return that first value instead of the real end.
                if (mTimeEnded == 0)
                {
                    //We have been called before the runtime has finished executing
                    // so set the time to right now
                    mTimeEnded = SpcfCalendar.Now.TimeInMilliseconds;
                }
                return mTimeEnded;
            }
            set
            {
                mTimeEnded = value;
            }
        }

        /// <summary>
        /// Gets the time started.
        /// </summary>
        /// <returns>the mTimeStarted</returns>
        public virtual long TimeStarted
        {
            get
            {
                // Reading before start stores the current time, so a later SetTimeStarted is
                // needed to replace it with the real start.
                if (mTimeStarted == 0)
                {
                    //We have been called before the runtime has finished executing
                    // so set the time to right now, for obvious reasons this is not
                    //  a reasonable value, but at least it tells us somthing
                    mTimeStarted = SpcfCalendar.Now.TimeInMilliseconds;
                }
                return mTimeStarted;
            }
            set
            {
                mTimeStarted = value;
            }
        }

        /// <summary>
        /// Gets the current atom.
        /// </summary>
        /// <returns>the mCurrentAtom</returns>
        public virtual int CurrentAtom
        {
            get
            {
                return mCurrentAtom;
            }
            set
            {
                mCurrentAtom = value;
            }
        }

        /// <summary>
        /// Gets the current execution phase
        /// </summary>
        /// <returns> The current execution phase mCurrentPhase.</returns>
        public virtual SpcfMicroOrchestrationPhaseEnum CurrentPhase
        {
            get
            {
                return mCurrentPhase;
            }
            set
            {
                mCurrentPhase = value;
            }
        }

        /// <summary>
        /// Gets the total atom count.
        /// </summary>
        /// <returns>the mTotalAtomCount.</returns>
        public virtual int TotalAtomCount
        {
            get
            {
                return mTotalAtomCount;
            }
            set
            {
                mTotalAtomCount = value;
            }
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <returns>the current command mCommand.</returns>
        public virtual Action Command
        {
            get
            {
                return this.mCommand;
            }
            set
            {
                this.mCommand = value;
            }
        }

        /// <summary>
        /// Enumeration containing the different action commands that this status is capable of.
        /// </summary>
        public enum Action
        {
            /// <summary>
            /// The default value is None, so a new status never asks for termination until a
            /// command is set.
            /// </summary>
            None,
            QueryDetails,
            Terminate,
        }
    }
}
