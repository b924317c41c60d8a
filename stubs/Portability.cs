// Stand-in for outside code: the framework's portability helpers, reduced to what src/ calls.
using System;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Text.RegularExpressions;
using Intuit.Spc.Foundations.Portability.Threading;

namespace Intuit.Spc.Foundations.Portability
{
    /// <summary>
    /// Makes the portable collections, threads and patterns.
    /// </summary>
    public class SpcfFactory
    {
        private static readonly SpcfFactory sInstance = new SpcfFactory();

        public static SpcfFactory Instance
        {
            get { return sInstance; }
        }

        public virtual SpcfArrayList<T> CreateArrayList<T>()
        {
            return new SpcfArrayList<T>();
        }

        public virtual SpcfMap<K, V> CreateHashMap<K, V>()
        {
            return new SpcfMap<K, V>();
        }

        public virtual SpcfLinkedHashMap<K, V> CreateLinkedHashMap<K, V>()
        {
            return new SpcfLinkedHashMap<K, V>();
        }

        public virtual SpcfThread CreateThread()
        {
            return new SpcfThread();
        }

        public virtual SpcfPattern CreateRegexPattern(string pattern)
        {
            return new SpcfPattern(pattern);
        }
    }

    public static class SpcfParamValidator
    {
        public static void CheckIsNotNull(object value, string name)
        {
            CheckIsNotNull(value, name, 0, 0, 0);
        }

        /// <summary>
        /// Throws when the value is null; the numbers name the error, its help and the module.
        /// </summary>
        public static void CheckIsNotNull(object value, string name, int errorId, int helpId, int moduleId)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name, "Parameter '" + name + "' must not be null (module " + moduleId + ")");
            }
        }
    }

    /// <summary>
    /// Base of the framework's identifier enumerations: a class per enumeration, an instance per value.
    /// </summary>
    public class SpcfIdentifierEnum
    {
        private readonly int mId;

        protected SpcfIdentifierEnum(int id)
        {
            mId = id;
        }

        public virtual int Id
        {
            get { return mId; }
        }
    }

    public class SpcfArchitectureModuleEnum : SpcfIdentifierEnum
    {
        private SpcfArchitectureModuleEnum(int id) : base(id)
        {
        }

        public static readonly SpcfArchitectureModuleEnum MicroOrchestration = new SpcfArchitectureModuleEnum(12);
    }

    public class SpcfInvalidOperationException : InvalidOperationException
    {
        public SpcfInvalidOperationException(string message, int errorId, int helpId, int moduleId)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Bad data: carries every validation error detail that was collected.
    /// </summary>
    public class SpcfValidationException : Exception
    {
        private SpcfList<SpcfValidationErrorDetail> mErrorDetailList;

        public SpcfValidationException() : base("Validation failed")
        {
        }

        public virtual SpcfList<SpcfValidationErrorDetail> ErrorDetailList
        {
            get { return mErrorDetailList; }
            set { mErrorDetailList = value; }
        }
    }

    public class SpcfValidationErrorDetail
    {
        public virtual string Category { get; set; }
        public virtual string HelpContext { get; set; }
        public virtual string HelpId { get; set; }
        public virtual Net.SpcfUrl HelpURL { get; set; }
        public virtual string ProblemMessage { get; set; }
        public virtual string Severity { get; set; }
        public virtual string SolutionMessage { get; set; }
        public virtual string SupportMessage { get; set; }
        public virtual SpcfList<SpcfValidationErrorDetailField> ValidationErrorDetailFieldList { get; set; }
    }

    public class SpcfValidationErrorDetailField
    {
        public virtual string ContextAttribute { get; set; }
        public virtual string ContextId { get; set; }
        public virtual string ContextName { get; set; }
    }

    public static class SpcfPortabilityResolver
    {
        /// <summary>
        /// Drops ", Version=" and all that follows it from a type's full name.
        /// </summary>
        public static string TranslateTypeFullName(string typeFullName)
        {
            int version = typeFullName.IndexOf(", Version=", StringComparison.Ordinal);
            return version < 0 ? typeFullName : typeFullName.Substring(0, version);
        }
    }
}

namespace Intuit.Spc.Foundations.Portability.Net
{
    /// <summary>
    /// A help URL of a validation error detail.
    /// </summary>
    public class SpcfUrl
    {
    }
}

namespace Intuit.Spc.Foundations.Portability.Util
{
    public class SpcfCalendar
    {
        private readonly DateTimeOffset mTime;

        private SpcfCalendar(DateTimeOffset time)
        {
            mTime = time;
        }

        public static SpcfCalendar Now
        {
            get { return new SpcfCalendar(DateTimeOffset.UtcNow); }
        }

        public virtual long TimeInMilliseconds
        {
            get { return mTime.ToUnixTimeMilliseconds(); }
        }
    }
}

namespace Intuit.Spc.Foundations.Portability.Threading
{
    public interface ISpcfRunnable
    {
        void Run();
    }

    public class SpcfThread
    {
        private System.Threading.Thread mThread;

        /// <summary>
        /// Runs the runnable's Run() on a new background thread.
        /// </summary>
        public virtual void Start(ISpcfRunnable runnable)
        {
            mThread = new System.Threading.Thread(runnable.Run);
            mThread.IsBackground = true;
            mThread.Start();
        }

        public virtual long Id
        {
            get { return mThread.ManagedThreadId; }
        }
    }
}
