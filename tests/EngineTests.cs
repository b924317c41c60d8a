/*
 * Checks the engine's lifecycle and one run of a hand-written orchestration. Registrations are
 * shared across engine instances, so a second engine's Uninitialize also empties what
 * TestHost.Engine sees.
 */
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.Orchestration;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Intuit.Spc.Foundations.Subsystem.Repository;
using Xunit;

namespace OrchestrationTests
{
    public class EngineTests
    {
        public EngineTests()
        {
            TestHost.Start();
        }

        [Fact]
        public void InitializeRegistersTheDelegatesAndUninitializeDropsTheRegistrations()
        {
            SpcfMicroOrchestration engine = new SpcfMicroOrchestration();
            try
            {
                engine.Initialize();
                Assert.IsType<SpcfPropertyLogicDelegate>(SpcfEntityInfo.PropertyLogicDelegate);
                Assert.IsType<SpcfCrudLogicDelegate>(SpcfRepository.CrudDelegate);
                Assert.True(engine.HasCrudMicroOrchestration("Test.Organization", "create"));

                engine.Uninitialize();
                Assert.False(engine.HasCrudMicroOrchestration("Test.Organization", "create"));
                // Asking TestHost.Engine rather than engine shows that the dropped registrations
                // are the process-wide ones, not per instance.
                Assert.False(TestHost.Engine.HasPropertyMicroOrchestration("Test.Customer", "Name", "set"));
            }
            finally
            {
                // Re-initializing the shared engine restores the registrations and delegates that
                // the other tests depend on.
                TestHost.Engine.Initialize();
            }
        }

        [Fact]
        public void AnOperationRunsItsFourPhasesInOrderOnTheCommandsDataItems()
        {
            SpcfMicroOrchestrationCommand command = TestHost.Command("Scripted", "Quantity", 3, "UnitPrice", 2.5m);

            command.Execute();

            Assert.Equal(new[] { "PreValidation", "Validation", "Execution", "PostExecution" }, Trail.Events);
            // Total is Quantity times UnitPrice: 3 × 2.5 = 7.5. The values must be an int and a
            // decimal, because OnExecute unboxes them with exactly those casts.
            Assert.Equal(7.5m, command.GetDataItemMapEntry("Total"));
        }
    }
}
