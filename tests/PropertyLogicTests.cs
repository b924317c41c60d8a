/*
 * Plays the entity layer against the property-logic delegate. It covers sets, gets and calculated
 * values on a Test.Customer, nested sets of the same entity, and asynchronous
 * SpcfPropertyLogicCommand runs that hold or fail while another set arrives. As the tests show, a
 * set answers SPCF_PROPERTY_COMMIT when no other run on the entity is in progress and
 * SPCF_PROPERTY_CONTINUE when one is.
 */
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Xunit;
using SpcfPropertyAccess = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityEnumerations.SpcfPropertyAccess;
using SpcfPropertyProcessing = Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityEnumerations.SpcfPropertyProcessing;

namespace OrchestrationTests
{
    /// <summary>
    /// The tests play the entity layer, calling the property-logic delegate that Initialize registered.
    /// </summary>
    public class PropertyLogicTests
    {
        /// <summary>
        /// A fresh entity per test, since xUnit makes a new instance for each test.
        /// </summary>
        private readonly SpcfEntity mCustomer = new SpcfEntity(new SpcfEntityType("Test.Customer"));

        public PropertyLogicTests()
        {
            TestHost.Start();
        }

        private static ISpcfPropertyLogicDelegate PropertyLogic
        {
            get { return SpcfEntityInfo.PropertyLogicDelegate; }
        }

        [Fact]
        public void SettingAPropertyRunsItsOrchestrationWithTheEntityAndValue()
        {
            SpcfPropertyProcessing processing = PropertyLogic.Execute(mCustomer, SpcfPropertyAccess.SPCF_PROPERTY_SET,
                                                                      new SpcfAbstractPropertyDefinition("Name"), "Ada");

            Assert.Equal(SpcfPropertyProcessing.SPCF_PROPERTY_COMMIT, processing);
            Assert.Equal(new[] { "set Name=Ada" }, Trail.Events);
            Assert.Same(mCustomer, NameSetOrchestration.SeenEntity);

            // No get orchestration is registered for Name, so the get still commits but runs
            // nothing, and the trail keeps its one event.
            processing = PropertyLogic.Execute(mCustomer, SpcfPropertyAccess.SPCF_PROPERTY_GET,
                                               new SpcfAbstractPropertyDefinition("Name"), null);
            Assert.Equal(SpcfPropertyProcessing.SPCF_PROPERTY_COMMIT, processing);
            Assert.Single(Trail.Events);
        }

        [Fact]
        public void ANestedSetOfTheSameEntityContinuesAndTheOuterOneCommits()
        {
            SpcfPropertyProcessing processing = PropertyLogic.Execute(mCustomer, SpcfPropertyAccess.SPCF_PROPERTY_SET,
                                                                      new SpcfAbstractPropertyDefinition("Nickname"), "Ada");

            Assert.Equal(new[] { "set Name=Ada", "inner SPCF_PROPERTY_CONTINUE" }, Trail.Events);
            Assert.Equal(SpcfPropertyProcessing.SPCF_PROPERTY_COMMIT, processing);
        }

        [Fact]
        public void AFailedAsyncSetReleasesOnlyItsOwnNestingOfTheEntity()
        {
            Gate gate = new Gate();
            CompletionProbe held = new CompletionProbe();
            // The held run stops inside its execution step until the gate is released, keeping its
            // nesting on the customer open.
            SetRankAsync(held, gate);
            Assert.True(gate.Entered.Wait(10000));
            CompletionProbe failed = new CompletionProbe();
            // This run throws and must finish before the check. If its failure released the
            // customer's nesting entirely, the next set would commit.
            SetRankAsync(failed, "Throw");
            failed.Wait();

            SpcfPropertyProcessing processing = PropertyLogic.Execute(mCustomer, SpcfPropertyAccess.SPCF_PROPERTY_SET,
                                                                      new SpcfAbstractPropertyDefinition("Name"), "Ada");
            // Released only after the synchronous set, so the held run is still in progress during
            // it. Its completion is then awaited so it does not outlive the test.
            gate.Released.Set();
            held.Wait();
            // CONTINUE shows that the held run's nesting is still in place.
            Assert.Equal(SpcfPropertyProcessing.SPCF_PROPERTY_CONTINUE, processing);
        }

        private void SetRankAsync(CompletionProbe probe, object execution)
        {
            SpcfPropertyLogicCommand command = new SpcfPropertyLogicCommand();
            command.EntityTypeString = "Test.Customer";
            command.PropertyName = "Rank";
            command.Action = "set";
            command.PropertyLogicCommandEntity = mCustomer;
            // The Gate or "Throw" goes under "Execution", the data item a script's execution step
            // reads.
            command.PrepareDataForExecute("Execution", execution);
            // Async makes Execute return before the run ends; the probe is told when it does end.
            command.Async = true;
            command.ClientCompletionHandler = probe;
            command.Execute();
        }

        [Fact]
        public void ACalculatedValueComesFromTheGetOrchestration()
        {
            Assert.Equal("Ada Lovelace", PropertyLogic.GetCalculatedValue(mCustomer, new SpcfAbstractPropertyDefinition("FullName")));

            // Age has no calculated-value orchestration, so the delegate throws.
            Assert.Throws<SpcfInvalidOperationException>(
                () => PropertyLogic.GetCalculatedValue(mCustomer, new SpcfAbstractPropertyDefinition("Age")));
        }
    }
}
