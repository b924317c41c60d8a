// Stand-in for outside code: the framework's component factory, transaction manager and
// authorization manager, reduced to what src/ calls and what an application does to set them up.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Intuit.Spc.Foundations.Component.Factory
{
    /// <summary>
    /// The components the application registered, by name.
    /// </summary>
    public class SpcfComponentFactory
    {
        private static readonly SpcfComponentFactory sInstance = new SpcfComponentFactory();
        private readonly Dictionary<string, object> mComponents = new Dictionary<string, object>();

        public static SpcfComponentFactory Instance
        {
            get { return sInstance; }
        }

        /// <summary>
        /// Registers the component under the name, replacing one registered before.
        /// </summary>
        public virtual void RegisterComponent(string name, object component)
        {
            lock (mComponents)
            {
                mComponents[name] = component;
            }
        }

        public virtual T GetComponent<T>(string name)
        {
            lock (mComponents)
            {
                object component;
                if (!mComponents.TryGetValue(name, out component))
                {
                    throw new InvalidOperationException("No component registered as '" + name + "'");
                }
                return (T)component;
            }
        }
    }
}

namespace Intuit.Spc.Foundations.Component.Transaction
{
    public interface ISpcfTransactionManagerPostCommitObserver
    {
        void ObserveTransactionManagerPostCommit();
    }

    /// <summary>
    /// Transactions of the calling thread, innermost last. Commit calls the post-commit observers
    /// added in that transaction; Rollback drops them.
    /// </summary>
    public class SpcfTransactionManager
    {
        private readonly ThreadLocal<Stack<List<ISpcfTransactionManagerPostCommitObserver>>> mTransactions =
            new ThreadLocal<Stack<List<ISpcfTransactionManagerPostCommitObserver>>>(
                () => new Stack<List<ISpcfTransactionManagerPostCommitObserver>>());

        public virtual void Begin()
        {
            mTransactions.Value.Push(new List<ISpcfTransactionManagerPostCommitObserver>());
        }

        public virtual void AddObserver(ISpcfTransactionManagerPostCommitObserver observer)
        {
            mTransactions.Value.Peek().Add(observer);
        }

        public virtual void Commit()
        {
            foreach (ISpcfTransactionManagerPostCommitObserver observer in mTransactions.Value.Pop())
            {
                observer.ObserveTransactionManagerPostCommit();
            }
        }

        public virtual void Rollback()
        {
            mTransactions.Value.Pop();
        }
    }
}

namespace Intuit.Spc.Foundations.Component.Access
{
    public class SpcfPermission
    {
        private readonly string mName;

        public SpcfPermission(string name)
        {
            mName = name;
        }

        public virtual string Name
        {
            get { return mName; }
        }
    }

    public class SpcfAuthorizationFailedException : Exception
    {
        public SpcfAuthorizationFailedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Holds the permissions the application granted.
    /// </summary>
    public static class SpcfAuthorizationManager
    {
        private static readonly HashSet<string> sGranted = new HashSet<string>();

        public static void Grant(SpcfPermission permission)
        {
            lock (sGranted)
            {
                sGranted.Add(permission.Name);
            }
        }

        public static bool CheckPermission(SpcfPermission permission)
        {
            lock (sGranted)
            {
                return sGranted.Contains(permission.Name);
            }
        }
    }
}
