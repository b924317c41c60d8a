/*
 * Runs commands by name through the engine and checks phase ordering, merged registrations, and
 * how validation errors, failures and exceptions end a run. It also checks transaction boundaries
 * and the registration queries. As the trails show, "Merged" combines the compiled and scripted
 * atoms, and "Transactional" wraps the scripted phases in a transaction.
 */
using System;
using System.Linq;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Subsystem.Orchestration;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Xunit;

namespace OrchestrationTests
{
    public class RuntimeTests
    {
        public RuntimeTests()
        {
            TestHost.Start();
        }

        [Fact]
        public void CompiledAtomsRunInPhaseOrderAndRegistrationsUnderOneNameMergePhaseByPhase()
        {
            SpcfMicroOrchestrationCommand compiled = TestHost.Command("Compiled", "Quantity", 2, "UnitPrice", 4m);
            compiled.Execute();
            // Plan entries listed out of order run sorted by phase, and 2 × 4m gives a
            // CompiledTotal of 8m.
            Assert.Equal(new[] { "Load", "CheckTotal", "ComputeTotal", "Notify" }, Trail.Events);
            Assert.Equal(8m, compiled.GetDataItemMapEntry("CompiledTotal"));

            Trail.Reset();
            TestHost.Engine.ExecuteSync(TestHost.Command("Merged", "Quantity", 1, "UnitPrice", 1m));
            // Within each phase the compiled atom runs before the scripted one.
            Assert.Equal(new[] { "Load", "PreValidation", "CheckTotal", "Validation",
                                 "ComputeTotal", "Execution", "Notify", "PostExecution" }, Trail.Events);
        }

        [Fact]
        public void ValidationErrorsOfEveryValidationAtomReachTheCallerAndStopTheExecutionPhase()
        {
            // The directive pairs after the price tell both validation atoms to report an error.
            SpcfMicroOrchestrationCommand command = TestHost.Command("Merged", "Quantity", 1, "UnitPrice", 1m,
                                                                     "CheckTotal", "ValidationError", "Validation", "ValidationError");

            SpcfValidationException e = Assert.Throws<SpcfValidationException>(() => command.Execute());

            // The second validation atom still runs after the first reports an error, and both
            // details reach the exception in run order.
            Assert.Equal(new[] { "CheckTotal", "Validation" }, e.ErrorDetailList.Select(d => d.ProblemMessage));
            Assert.Equal(new[] { "Load", "PreValidation", "CheckTotal", "Validation" }, Trail.Events);
        }

        [Fact]
        public void FailuresEndTheRunWithTheFailedAtomsDetails()
        {
            SpcfMicroOrchestrationFailedException failed = Assert.Throws<SpcfMicroOrchestrationFailedException>(
                () => TestHost.Command("Scripted", "Validation", "Failed").Execute());
            Assert.Equal(SpcfMicroOrchestrationStatusCodeEnum.Failed, failed.SpcfStatusCode);
            Assert.Equal(1, failed.SpcfStatusAtomNumber);
            Assert.Equal("Validation", failed.SpcfStatusAtomName);
            Assert.Equal(SpcfMicroOrchestrationPhaseEnum.Validation, failed.SpcfStatusPhase);
            Assert.Equal("Scripted", failed.SpcfStatusMicroOrchestrationName);
            // A Failed return stops the run at the validation phase, so the execution step never
            // records itself.
            Assert.DoesNotContain("Execution", Trail.Events);

            SpcfMicroOrchestrationFailedException thrown = Assert.Throws<SpcfMicroOrchestrationFailedException>(
                () => TestHost.Command("Compiled", "Quantity", 1, "UnitPrice", 1m, "ComputeTotal", "Throw").Execute());
            Assert.Equal(SpcfMicroOrchestrationStatusCodeEnum.Failed, thrown.SpcfStatusCode);
            // ComputeTotal is atom 2 of ScriptedCompiled, and the InvalidOperationException thrown
            // by Script.Step is kept as the inner exception.
            Assert.Equal(2, thrown.SpcfStatusAtomNumber);
            Assert.Equal("ComputeTotal", thrown.SpcfStatusAtomName);
            Assert.Equal(SpcfMicroOrchestrationPhaseEnum.Execution, thrown.SpcfStatusPhase);
            Assert.Equal("Compiled", thrown.SpcfStatusMicroOrchestrationName);
            Assert.IsType<InvalidOperationException>(thrown.InnerException);

            // A name with no registration and one that cannot be loaded both end as failed runs.
            Assert.Throws<SpcfMicroOrchestrationFailedException>(() => TestHost.Command("NotRegistered").Execute());
            Assert.Throws<SpcfMicroOrchestrationFailedException>(() => TestHost.Command("Unloadable").Execute());
        }

        [Fact]
        public void ATransactionableRunCommitsAfterExecutionAndPostExecutesFromTheCommit()
        {
            TestHost.Command("Transactional").Execute();

            // begin precedes PreValidation, commit follows Execution, and PostExecution runs only
            // after the commit.
            Assert.Equal(new[] { "begin", "PreValidation", "Validation", "Execution", "commit", "PostExecution" }, Trail.Events);
        }

        [Fact]
        public void ATransactionableRunRollsBackWhenAPhaseFailsOrAnAtomThrows()
        {
            Assert.Throws<SpcfValidationException>(() => TestHost.Command("Transactional", "Validation", "ValidationError").Execute());
            // A validation error rolls back right after validation, so execution never starts.
            Assert.Equal(new[] { "begin", "PreValidation", "Validation", "rollback" }, Trail.Events);

            Trail.Reset();
            Assert.Throws<SpcfMicroOrchestrationFailedException>(() => TestHost.Command("Transactional", "Execution", "Throw").Execute());
            // An exception in the execution atom also rolls back instead of committing.
            Assert.Equal(new[] { "begin", "PreValidation", "Validation", "Execution", "rollback" }, Trail.Events);
        }

        [Fact]
        public void RegistrationQueriesAnswerFromTheRegistrations()
        {
            Assert.True(TestHost.Engine.HasCrudMicroOrchestration("Test.Organization", "create"));
            // Test.Organization has create and update registrations but no delete, so this is
            // false.
            Assert.False(TestHost.Engine.HasCrudMicroOrchestration("Test.Organization", "delete"));
            Assert.True(TestHost.Engine.HasPropertyMicroOrchestration("Test.Customer", "Name", "set"));
            Assert.False(TestHost.Engine.HasPropertyMicroOrchestration("Test.Customer", "Name", "get"));
        }
    }
}
