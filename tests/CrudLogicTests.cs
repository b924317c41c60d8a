/*
 * Drives the CRUD-logic delegate registered on SpcfRepository with entities built on three-level
 * type lineages. Some lineages have no CRUD orchestrations, so the entity service does all the
 * work. Others meet registrations at different levels of the lineage. Each test reads the shared
 * Trail, which TestHost.Start empties in the constructor, to check which orchestrations and
 * service calls ran and in what order.
 */
using System.Linq;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.Repository;
using Xunit;

namespace OrchestrationTests
{
    /// <summary>
    /// The tests play the data layer, calling the CRUD-logic delegate that Initialize registered.
    /// Registered: create and update for Test.Organization, create for Test.Account, delete for
    /// Test.Party (two, the base last in the file) and Test.Supplier.
    /// </summary>
    public class CrudLogicTests
    {
        public CrudLogicTests()
        {
            TestHost.Start();
        }

        /// <summary>
        /// Builds third on top of second on top of root. For example, Entity("Test.Party",
        /// "Test.Organization", "Test.Supplier") gives a Test.Supplier whose lineage runs
        /// Test.Party, Test.Organization, Test.Supplier.
        /// </summary>
        private static SpcfEntity Entity(string root, string second, string third)
        {
            SpcfEntityType rootType = new SpcfEntityType(root);
            return new SpcfEntity(new SpcfEntityType(third, new SpcfEntityType(second, rootType)));
        }

        [Fact]
        public void WithoutCrudOrchestrationsTheEntityServiceCreatesUpdatesAndDeletes()
        {
            // Nothing is registered for the Basic types, so each call falls through to the entity
            // service once per entity. That is why every service event appears twice.
            SpcfEntity[] entities = { Entity("Basic.Party", "Basic.Organization", "Basic.Supplier"),
                                      Entity("Basic.Party", "Basic.Organization", "Basic.Supplier") };

            Assert.Equal(entities, SpcfRepository.CrudDelegate.Create(entities));
            Assert.True(entities.All(TestHost.EntityService.Holds));
            Assert.Equal(entities, SpcfRepository.CrudDelegate.Update(entities));
            SpcfRepository.CrudDelegate.Delete(entities);

            Assert.DoesNotContain(entities, TestHost.EntityService.Holds);
            Assert.Equal(new[] { "service.create", "service.create", "service.update", "service.update",
                                 "service.delete", "service.delete" }, Trail.Events);
        }

        [Fact]
        public void AnOrchestrationForTheSecondTypeOfTheLineageReplacesTheBasicCrud()
        {
            SpcfEntity supplier = Entity("Test.Party", "Test.Organization", "Test.Supplier");

            // Test.Organization is the middle type of this lineage, and its create and update
            // orchestration sets the leaf flag. So the caller gets the replacement entity back,
            // and the entity service never sees the supplier.
            SpcfEntity[] created = SpcfRepository.CrudDelegate.Create(new[] { supplier });
            Assert.Same(SpecializedCrudOrchestration.Replacement, created[0]);
            SpcfEntity[] updated = SpcfRepository.CrudDelegate.Update(new[] { supplier });
            Assert.Same(SpecializedCrudOrchestration.Replacement, updated[0]);

            Assert.Equal(new[] { "specialized Test.Supplier", "specialized Test.Supplier" }, Trail.Events);
            Assert.False(TestHost.EntityService.Holds(supplier));
        }

        [Fact]
        public void AnOrchestrationForAnotherTypeOfTheLineageRunsBeforeTheBasicCrud()
        {
            SpcfEntity ledger = Entity("Test.Account", "Test.Ledger", "Test.SubLedger");

            SpcfEntity[] created = SpcfRepository.CrudDelegate.Create(new[] { ledger });

            // AccountCreate does not set the leaf flag, so the basic create still follows it and
            // the same entity comes back.
            Assert.Same(ledger, created[0]);
            Assert.Equal(new[] { "AccountCreate", "service.create" }, Trail.Events);
        }

        [Fact]
        public void CrudOrchestrationsRunInLineageOrderWithTheBaseOneFirst()
        {
            SpcfEntity supplier = Entity("Test.Party", "Test.Organization", "Test.Supplier");
            // The entity must exist in the service for the delete to have something to remove. The
            // reset then drops its "service.create" event, so only the delete run is checked.
            TestHost.EntityService.Create(supplier);
            Trail.Reset();

            SpcfRepository.CrudDelegate.Delete(new[] { supplier });

            Assert.Equal(new[] { "PartyDeleteBase", "PartyDeleteExtension", "SupplierDelete", "service.delete" }, Trail.Events);
        }
    }
}
