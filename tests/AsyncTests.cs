/*
 * Exercises the micro-orchestration engine's asynchronous runs, status reporting, completion
 * callbacks, run tracking and authorization checks as xUnit facts. Each fact builds commands with
 * TestHost.Command, often passing a Gate that holds the run inside a named phase. While the run is
 * held, the test reads its status or cancels it, then sets the gate's Released to let it go on. A
 * CompletionProbe set as ClientCompletionHandler is waited on to know the run has ended.
 * Trail.Events lists the phase events that ran, in order.
 */
using Intuit.Spc.Foundations.Component.Access;
using Intuit.Spc.Foundations.Subsystem.Orchestration;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Xunit;

namespace OrchestrationTests
{
    public class AsyncTests
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so TestHost.Start runs before each one.
        /// </summary>
        public AsyncTests()
        {
            TestHost.Start();
        }

        [Fact]
        public void AnAsyncRunReturnsATokenAtOnceAndCallsTheCompletionHandlerWhenItEnds()
        {
            Gate gate = new Gate();
            CompletionProbe probe = new CompletionProbe();
            // The gate is tied to the Execution phase, so the Running and Execution assertions
            // below hold only because status is read before Released is set.
            SpcfMicroOrchestrationCommand command = TestHost.Command("Scripted", "Execution", gate);
            // Without Async, Execute would block at the gate on this thread, and nothing would
            // ever set Released. The token is read from ExecutionToken, not from a return value.
            command.Async = true;
            command.ClientCompletionHandler = probe;

            command.Execute();
            SpcfMicroOrchestrationToken token = command.ExecutionToken;
            // The wait is bounded, so a run that never reaches the gate fails here instead of
            // hanging the test.
            Assert.True(gate.Entered.Wait(10000));
            ISpcfStatus running = command.Status(token);
            Assert.True(running.RunTime >= 0);
            gate.Released.Set();
            probe.Wait();
            ISpcfStatus ended = command.Status(token);
            Assert.True(ended.EndTime >= ended.StartTime);
            // RunTime must equal EndTime minus StartTime exactly. For example, a start of 1000 and
            // an end of 1250 must give a RunTime of 250.
            Assert.Equal(ended.EndTime - ended.StartTime, ended.RunTime);

            Assert.Equal(SpcfMicroOrchestrationStatusCodeEnum.Running, running.StatusCode);
            Assert.Equal(SpcfMicroOrchestrationPhaseEnum.Execution, running.CurrentPhase);
            // The scripted command reports four atoms, and the trail checked below also holds four
            // phase events.
            Assert.Equal(4, running.NumberOfAtoms);
            Assert.True(running.StartTime > 0);
            Assert.Same(command, probe.Command);
            Assert.Equal(SpcfMicroOrchestrationStatusCodeEnum.Completed, probe.Status.StatusCode);
            Assert.Equal(SpcfMicroOrchestrationStatusCodeEnum.Completed, command.Status(token).StatusCode);
            Assert.Equal(new[] { "PreValidation", "Validation", "Execution", "PostExecution" }, Trail.Events);
        }

        [Fact]
        public void AFailedOrCancelledAsyncRunStillCallsTheCompletionHandler()
        {
            CompletionProbe failed = new CompletionProbe();
            // "Throw" is given for Execution. No Async flag is set here, because ExecuteAsync is
            // called on the engine directly.
            SpcfMicroOrchestrationCommand throwing = TestHost.Command("Scripted", "Execution", "Throw");
            throwing.ClientCompletionHandler = failed;
            TestHost.Engine.ExecuteAsync(throwing);
            failed.Wait();
            Assert.Equal(SpcfMicroOrchestrationStatusCodeEnum.Failed, failed.Status.StatusCode);
            // IsType requires the exact type, so a subclass of
            // SpcfMicroOrchestrationFailedException would fail this check.
            Assert.IsType<SpcfMicroOrchestrationFailedException>(failed.Status.ContainedException);

            // Clearing the trail lets the cancelled run's events be checked on their own.
            Trail.Reset();
            Gate gate = new Gate();
            CompletionProbe cancelled = new CompletionProbe();
            SpcfMicroOrchestrationCommand blocked = TestHost.Command("Scripted", "Validation", gate);
            blocked.ClientCompletionHandler = cancelled;
            SpcfMicroOrchestrationToken token = TestHost.Engine.ExecuteAsync(blocked);
            Assert.True(gate.Entered.Wait(10000));
            // Cancel is called while the run is held in Validation and before it is released. The
            // trail therefore ends after Validation, and both the handler and the engine report
            // Cancelled.
            TestHost.Engine.Cancel(token);
            gate.Released.Set();
            cancelled.Wait();
            Assert.Equal(SpcfMicroOrchestrationStatusCodeEnum.Cancelled, cancelled.Status.StatusCode);
            Assert.Equal(SpcfMicroOrchestrationStatusCodeEnum.Cancelled, TestHost.Engine.Status(token).StatusCode);
            Assert.Equal(new[] { "PreValidation", "Validation" }, Trail.Events);
        }

        [Fact]
        public void ARunWithoutAnOperationIsTrackedAsAnOperationAndReleasedWhenItEnds()
        {
            Gate gate = new Gate();
            CompletionProbe probe = new CompletionProbe();
            SpcfMicroOrchestrationCommand command = TestHost.Command("Scripted", "Execution", gate);
            // The outer run has an empty Operation and the nested command a null one.
            command.Operation = "";
            command.ClientCompletionHandler = probe;
            TestHost.Engine.ExecuteAsync(command);
            Assert.True(gate.Entered.Wait(10000));

            SpcfMicroOrchestrationCommand nested = TestHost.Command("Scripted");
            nested.Operation = null;
            // The block is set up while the outer run is still held, and it must report
            // IsExecuting then.
            SpcfMoTrackingBlock block = TestHost.Engine.mTrackingBlockMgr.SetupTrackingBlock(nested);
            Assert.True(block.IsExecuting());
            gate.Released.Set();
            probe.Wait();
            // After the outer run ends, the same block's NestCount must be back to 0.
            Assert.Equal(0, block.NestCount);
        }

        [Fact]
        public void ARunNeedsThePermissionItsAuthorizationTokenNames()
        {
            SpcfAuthorizationManager.Grant(new SpcfPermission("orders.price"));
            SpcfMicroOrchestrationCommand denied = TestHost.Command("Scripted");
            // Only orders.price is granted here, so this token names a permission that was not
            // granted.
            denied.AuthorizationToken = "orders.delete";
            Assert.Throws<SpcfAuthorizationFailedException>(() => TestHost.Engine.ExecuteSync(denied));
            // The async entry throws synchronously as well. The trail is still empty right after,
            // so no phase event was recorded.
            Assert.Throws<SpcfAuthorizationFailedException>(() => TestHost.Engine.ExecuteAsync(denied));
            Assert.Empty(Trail.Events);

            SpcfMicroOrchestrationCommand granted = TestHost.Command("Scripted");
            granted.AuthorizationToken = "orders.price";
            granted.Execute();
            Assert.Equal(4, Trail.Events.Length);

            Trail.Reset();
            SpcfMicroOrchestrationCommand unchecked_ = TestHost.Command("Scripted");
            // An empty token is not refused: the run records all four phase events, even though no
            // empty permission was granted.
            unchecked_.AuthorizationToken = "";
            unchecked_.Execute();
            Assert.Equal(4, Trail.Events.Length);
        }
    }
}
