/*
 * Sets up the process-wide environment the tests share. It provides an in-memory entity service
 * and a transaction manager that both record to Trail, one engine registered with the component
 * factory, and the Trail event list. It also provides the Gate and CompletionProbe used to hold
 * and await asynchronous runs. TestHost's static constructor does the setup once, on the first
 * Start from any test class's constructor; Start then empties the trail for the test.
 */
using System.Collections.Generic;
using System.Threading;
using Intuit.Spc.Foundations.Component.Factory;
using Intuit.Spc.Foundations.Component.Transaction;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.DataAccess.EntityServices;
using Intuit.Spc.Foundations.Subsystem.Orchestration;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Xunit;

// The engine's registrations, its delegates and the component factory are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OrchestrationTests
{
    /// <summary>
    /// Plays the application once for the process: registers the entity service and transaction
    /// manager, starts the engine and registers it as "MicroOrchestration".
    /// </summary>
    public static class TestHost
    {
        public static readonly RecordingEntityService EntityService = new RecordingEntityService();
        public static readonly SpcfMicroOrchestration Engine;

        /// <summary>
        /// The services are registered before Initialize, and the engine itself is registered last
        /// under "MicroOrchestration". The EntityService field initializer has already run when
        /// this body starts.
        /// </summary>
        static TestHost()
        {
            SpcfComponentFactory.Instance.RegisterComponent("EntityService", EntityService);
            SpcfComponentFactory.Instance.RegisterComponent("TransactionManager", new RecordingTransactionManager());
            Engine = new SpcfMicroOrchestration();
            Engine.Initialize();
            SpcfComponentFactory.Instance.RegisterComponent("MicroOrchestration", Engine);
        }

        /// <summary>
        /// Makes sure the engine runs and clears the trail.
        /// </summary>
        public static void Start()
        {
            // This call is what triggers the static constructor the first time TestHost is
            // touched.
            Trail.Reset();
        }

        /// <summary>
        /// Items are name/value pairs: Command("Scripted", "Quantity", 3, "UnitPrice", 2.5m)
        /// prepares two data items. An odd count throws IndexOutOfRangeException, and a non-string
        /// name throws InvalidCastException.
        /// </summary>
        public static SpcfMicroOrchestrationCommand Command(string name, params object[] items)
        {
            SpcfMicroOrchestrationCommand command = new SpcfMicroOrchestrationCommand();
            command.MicroOrchestrationName = name;
            for (int i = 0; i < items.Length; i += 2)
            {
                command.PrepareDataForExecute((string)items[i], items[i + 1]);
            }
            return command;
        }
    }

    /// <summary>
    /// What the orchestrations, the entity service and the transaction manager did, in order.
    /// </summary>
    public static class Trail
    {
        /// <summary>
        /// Locked on every access because asynchronous runs record from other threads.
        /// </summary>
        private static readonly List<string> sEvents = new List<string>();

        public static void Record(string what)
        {
            lock (sEvents)
            {
                sEvents.Add(what);
            }
        }

        public static void Reset()
        {
            lock (sEvents)
            {
                sEvents.Clear();
            }
        }

        public static string[] Events
        {
            get
            {
                lock (sEvents)
                {
                    // Returns a copy, so a caller can compare it while runs keep recording.
                    return sEvents.ToArray();
                }
            }
        }
    }

    public class RecordingEntityService : SpcfInMemoryEntityService
    {
        public override SpcfEntity Create(SpcfEntity entity)
        {
            // Recorded before the base call, so the event shows even if the base throws.
            Trail.Record("service.create");
            return base.Create(entity);
        }

        public override SpcfEntity Update(SpcfEntity entity)
        {
            Trail.Record("service.update");
            return base.Update(entity);
        }

        public override void Delete(SpcfEntity entity)
        {
            Trail.Record("service.delete");
            base.Delete(entity);
        }
    }

    public class RecordingTransactionManager : SpcfTransactionManager
    {
        public override void Begin()
        {
            // Begin, commit and rollback are recorded alongside the orchestration events, which is
            // how tests check transaction boundaries against phases.
            Trail.Record("begin");
            base.Begin();
        }

        public override void Commit()
        {
            Trail.Record("commit");
            base.Commit();
        }

        public override void Rollback()
        {
            Trail.Record("rollback");
            base.Rollback();
        }
    }

    /// <summary>
    /// Put as a step's directive, it holds the run inside that step until released.
    /// </summary>
    public class Gate
    {
        public readonly ManualResetEventSlim Entered = new ManualResetEventSlim();
        public readonly ManualResetEventSlim Released = new ManualResetEventSlim();

        public void Pass()
        {
            Entered.Set();
            // Waits at most 10 seconds; if never released, the step goes on and succeeds.
            Released.Wait(10000);
        }
    }

    public class CompletionProbe : ISpcfMicroOrchestrationCompletion
    {
        public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
        public ISpcfMicroOrchestrationCommand Command;
        public ISpcfStatus Status;

        public void MicroOrchestrationCompletion(ISpcfMicroOrchestrationCommand command, ISpcfStatus status)
        {
            // Command and status are stored before Done is set, so a waiter that saw Done can read
            // them.
            Command = command;
            Status = status;
            Done.Set();
        }

        public void Wait()
        {
            // Fails the test instead of hanging if the run does not complete within 10 seconds.
            Assert.True(Done.Wait(10000), "the completion handler was not called");
        }
    }
}
