using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;


namespace Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData
{
    /// <summary>
    /// Provides the abstract representation of a compiled Micro-Orchestration at
    /// runtime.  The Micro-Orchestration compiler, using the template apis, will
    /// generate the required method calls shown in this interface for an
    /// implementation.
    /// <p/>
    /// It is the sole responsibility of the
    /// {@link ISpcfMoExecutionPlanProvider}
    /// from the runtime machinery to provide an implementation
    /// (instance of the class) that implements this interface for a particular
    /// Micro-Orchestration.
    /// </summary>
    public abstract class SpcfCompiledMicroOrchestration : ISpcfCompiledMicroOrchestration
    {
        /// <summary>
        /// The data container for the micro-orchestration runtime.
        /// </summary>
        protected SpcfDataContainer mDataContainer;



        /// <summary>
        /// Creates this Micro-Orchestration implementor.
        /// </summary>
        public SpcfCompiledMicroOrchestration()
        {
        }


        /// <summary>
        /// The base returns false and does nothing; derived classes override it when they need
        /// setup.
        /// </summary>
        public virtual bool Initialize()
        {
            return false;
        }

        public virtual bool UnInitialize()
        {
            return false;
        }

        public virtual string[] RunTimeParameters
        {
            get
            {
                // A new array is built on each read, so callers may change the result without
                // touching later reads.
                string[] retParameters = new string[] { "MicroOrchestrationTranslatorVersion= 1.0.0.0" };
                return retParameters;
            }
        }

        /// <summary>
        /// Takes the relative atom number from the plan entry and returns that atom's result to the
        /// runtime.
        /// </summary>
        public abstract SpcfMicroOrchestrationAtomReturnEnum CallAtom(int atomNumber);

        public abstract string[] ExecutionPlan { get; }

        /// <summary>
        /// Write-only; the runtime sets it before any atom runs, so derived classes read
        /// mDataContainer during CallAtom.
        /// </summary>
        public virtual SpcfDataContainer DataContainer
        {
            set
            {
                mDataContainer = value;
            }
        }
    }
}
