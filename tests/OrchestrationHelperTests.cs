/*
 * Runs HelperOrchestration under the name "Helpers", with the data item "Use" choosing which
 * helper its phases exercise: locals, facades, or localized validation details.
 */
using System.Linq;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Subsystem.Orchestration;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;
using Xunit;

namespace OrchestrationTests
{
    public class OrchestrationHelperTests
    {
        public OrchestrationHelperTests()
        {
            TestHost.Start();
        }

        [Fact]
        public void LocalsAreMadeByNamingConventionOnceARunOverItsData()
        {
            SpcfMicroOrchestrationCommand command = TestHost.Command("Helpers", "Use", "locals");

            command.Execute();

            // OrderLocalsImpl writes LineCount straight into the data container, so the command
            // sees 3. SameLocals is true because the second GetLocals call in the same run
            // returned the same instance.
            Assert.Equal(3, command.GetDataItemMapEntry("LineCount"));
            Assert.Equal(true, command.GetDataItemMapEntry("SameLocals"));
        }

        [Fact]
        public void AFacadeIsTheImplOfTheOrchestrationsMarkedNestedClass()
        {
            SpcfMicroOrchestrationCommand command = TestHost.Command("Helpers", "Use", "facade", "LineCount", 2);
            command.Execute();
            // OrderFacadeImpl reads the LineCount of 2 from the data container to build the
            // description.
            Assert.Equal("order of 2 lines", command.GetDataItemMapEntry("Description"));

            SpcfMicroOrchestrationFailedException e = Assert.Throws<SpcfMicroOrchestrationFailedException>(
                () => TestHost.Command("Helpers", "Use", "missing-facade").Execute());
            // HelperOrchestration has no [Facade] nested class for IAuditFacade, so the lookup
            // fails with an init exception that the run wraps as a failure.
            Assert.IsType<SpcfMicroOrchestrationInitException>(e.InnerException);
        }

        [Fact]
        public void ValidationDetailsAreLocalizedFromTheResourceBundle()
        {
            SpcfValidationException e = Assert.Throws<SpcfValidationException>(
                () => TestHost.Command("Helpers", "Use", "localize").Execute());

            // Keys found in the bundle come back as text, while "not.in.bundle", which is absent,
            // is kept as given. ContextId is not translated. The third detail repeats the first
            // problem key with no fields.
            SpcfValidationErrorDetail[] details = e.ErrorDetailList.ToArray();
            Assert.Equal(3, details.Length);
            Assert.Equal("Order", details[0].Category);
            Assert.Equal("The order has no lines", details[0].ProblemMessage);
            Assert.Equal("not.in.bundle", details[0].SolutionMessage);
            Assert.Equal("Order lines", details[0].ValidationErrorDetailFieldList.Single().ContextName);
            Assert.Equal("field.id", details[0].ValidationErrorDetailFieldList.Single().ContextId);
            Assert.Equal("The order's total is negative", details[1].ProblemMessage);
            Assert.Equal("Order total", details[1].ValidationErrorDetailFieldList.Single().ContextName);
            Assert.Equal("The order has no lines", details[2].ProblemMessage);
        }
    }
}
