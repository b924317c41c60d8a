/*
 * Defines the orchestrations the tests register and run. Scripted ones record each step on Trail,
 * then obey a directive placed in the command's data under the step's name. A compiled one lists
 * its plan out of phase order. Helpers cover locals, facades and localized details, and the
 * property and CRUD orchestrations record or redirect what the entity layer and repository ask of
 * them. Script.Step is the shared mechanism, so a test picks success, validation error, failure, a
 * throw or a pause just by adding a data item.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace OrchestrationTests
{
    /// <summary>
    /// One step of a test orchestration: recorded on the trail, then done as the data item named
    /// after the step directs: "ValidationError" adds a detail naming the step, "Failed" fails,
    /// "Throw" throws, a Gate holds the step until released; nothing succeeds.
    /// </summary>
    public static class Script
    {
        public static SpcfMicroOrchestrationAtomReturnEnum Step(ISpcfMicroOrchestrationServices services, string step)
        {
            // Recording comes before the directive is read, so a step that fails or throws still
            // shows on the trail.
            Trail.Record(step);
            object directive = services.GetDataItem(step);
            // A Gate is checked first and, once released, falls through to Succeeded.
            if (directive is Gate)
            {
                ((Gate)directive).Pass();
            }
            else if ("ValidationError".Equals(directive))
            {
                // The detail's problem message is the step name, which lets tests see which atoms
                // reported an error and in what order.
                SpcfValidationErrorDetail detail = new SpcfValidationErrorDetail();
                detail.ProblemMessage = step;
                services.AddValidationErrorDetail(detail);
                return SpcfMicroOrchestrationAtomReturnEnum.ValidationError;
            }
            else if ("Failed".Equals(directive))
            {
                return SpcfMicroOrchestrationAtomReturnEnum.Failed;
            }
            else if ("Throw".Equals(directive))
            {
                throw new InvalidOperationException("thrown by " + step);
            }
            return SpcfMicroOrchestrationAtomReturnEnum.Succeeded;
        }
    }

    /// <summary>
    /// A hand orchestration whose phases are script steps named after them; its execution phase
    /// writes "Total" from "Quantity" and "UnitPrice" where they are given.
    /// </summary>
    public class ScriptedOrchestration : SpcfOrchestrationBase
    {
        public override SpcfMicroOrchestrationAtomReturnEnum OnPreValidate(ISpcfMicroOrchestrationServices services)
        {
            return Script.Step(services, "PreValidation");
        }

        public override SpcfMicroOrchestrationAtomReturnEnum OnValidate(ISpcfMicroOrchestrationServices services)
        {
            return Script.Step(services, "Validation");
        }

        public override void OnExecute(ISpcfMicroOrchestrationServices services)
        {
            // Execution and post-execution return nothing, so a "Failed" directive at these steps
            // has no effect; only "Throw" or a Gate changes the run.
            Script.Step(services, "Execution");
            if (services.GetDataItem("Quantity") != null)
            {
                // Runs only when Quantity is given; UnitPrice must then be present too, as a
                // decimal. For example, Quantity 3 and UnitPrice 2.5m give 7.5m.
                services.SetDataItem("Total", (int)services.GetDataItem("Quantity") * (decimal)services.GetDataItem("UnitPrice"));
            }
        }

        public override void OnPostExecute(ISpcfMicroOrchestrationServices services)
        {
            Script.Step(services, "PostExecution");
        }
    }

    /// <summary>
    /// A compiled orchestration whose plan lists its atoms out of phase order.
    /// </summary>
    public class ScriptedCompiled : SpcfCompiledMicroOrchestration
    {
        /// <summary>
        /// Index i holds the name of atom i + 1, matching the order of ExecutionPlan: Notify is
        /// atom 1 and ComputeTotal is atom 2.
        /// </summary>
        private static readonly string[] sAtoms = { "Notify", "ComputeTotal", "CheckTotal", "Load" };

        public override string[] ExecutionPlan
        {
            get
            {
                // Each entry pairs a phase with an atom name. The runtime orders the atoms by
                // phase, so they run Load, CheckTotal, ComputeTotal, Notify.
                return new string[] {
                    "Phase=PostExecution,Name=Notify,Transaction=None,DebugBreak=False",
                    "Phase=Execution,Name=ComputeTotal,Transaction=None,DebugBreak=False",
                    "Phase=Validation,Name=CheckTotal,Transaction=None,DebugBreak=False",
                    "Phase=PreValidation,Name=Load,Transaction=None,DebugBreak=False"
                };
            }
        }

        public override SpcfMicroOrchestrationAtomReturnEnum CallAtom(int atomNumber)
        {
            // Atom numbers start at 1, hence the minus one. A fresh services wrapper over the
            // shared data container lets this atom use the same script directives as the hand
            // orchestration.
            SpcfMicroOrchestrationAtomReturnEnum result = Script.Step(new SpcfMicroOrchestrationServices(mDataContainer), sAtoms[atomNumber - 1]);
            if (atomNumber == 2)
            {
                // Set after the step whatever its result, for example 2 × 4m = 8m. A "Throw"
                // directive on ComputeTotal leaves CompiledTotal unset, because the throw happens
                // first.
                mDataContainer.SetDataItem("CompiledTotal", (int)mDataContainer.GetDataItem("Quantity") * (decimal)mDataContainer.GetDataItem("UnitPrice"));
            }
            return result;
        }
    }

    public interface IOrderLocals
    {
        int LineCount { get; set; }
    }

    /// <summary>
    /// Implements IOrderLocals over the data container, so whatever it stores is visible to the
    /// command as data items.
    /// </summary>
    public class OrderLocalsImpl : IOrderLocals
    {
        private readonly SpcfDataContainer mDataContainer;

        public OrderLocalsImpl(SpcfDataContainer dataContainer)
        {
            mDataContainer = dataContainer;
        }

        public int LineCount
        {
            // Unboxes the stored item, so LineCount must hold an int before it is read.
            get { return (int)mDataContainer.GetDataItem("LineCount"); }
            set { mDataContainer.SetDataItem("LineCount", value); }
        }
    }

    public interface IOrderFacade
    {
        string Describe();
    }

    public interface IAuditFacade
    {
    }

    public class OrderFacadeImpl : IOrderFacade
    {
        private readonly SpcfDataContainer mDataContainer;

        public OrderFacadeImpl(SpcfDataContainer dataContainer)
        {
            mDataContainer = dataContainer;
        }

        /// <summary>
        /// With LineCount 2 this returns "order of 2 lines".
        /// </summary>
        public string Describe()
        {
            return "order of " + mDataContainer.GetDataItem("LineCount") + " lines";
        }
    }

    /// <summary>
    /// Uses the helper that the data item "Use" names: "locals", "facade", "missing-facade" or "localize".
    /// </summary>
    public class HelperOrchestration : SpcfOrchestrationBase
    {
        /// <summary>
        /// Resource base name and assembly that AddValidationErrorDetail uses to look up the
        /// message keys below.
        /// </summary>
        public const string BaseName = "OrchestrationTests.Resources.ValidationMessages";
        public const string AssemblyName = "SpcfMicroOrchestration.Tests";

        /// <summary>
        /// Marks the nested class through which GetFacade resolves IOrderFacade for this
        /// orchestration; IAuditFacade has no such class.
        /// </summary>
        [Facade]
        public abstract class OrderFacade : IOrderFacade
        {
            public abstract string Describe();
        }

        public override SpcfMicroOrchestrationAtomReturnEnum OnValidate(ISpcfMicroOrchestrationServices services)
        {
            if (!"localize".Equals(services.GetDataItem("Use")))
            {
                return SpcfMicroOrchestrationAtomReturnEnum.Succeeded;
            }
            SpcfValidationErrorDetail detail = new SpcfValidationErrorDetail();
            detail.Category = "order.category";
            detail.ProblemMessage = "order.problem";
            detail.SolutionMessage = "not.in.bundle";
            detail.ValidationErrorDetailFieldList = Fields("field.lines");
            services.AddValidationErrorDetail(detail, BaseName, AssemblyName);
            // Adds a further detail through the positional overload, with a different problem key
            // and its own fields; the next call passes no fields at all.
            services.AddValidationErrorDetail("order.category", null, null, null, "order.total.problem", null, null, null,
                                              Fields("field.total"), BaseName, AssemblyName);
            services.AddValidationErrorDetail("order.category", null, null, null, "order.problem", null, null, null,
                                              null, BaseName, AssemblyName);
            // Returning ValidationError makes the run throw SpcfValidationException carrying all
            // three details and skip execution.
            return SpcfMicroOrchestrationAtomReturnEnum.ValidationError;
        }

        public override void OnExecute(ISpcfMicroOrchestrationServices services)
        {
            object use = services.GetDataItem("Use");
            if ("locals".Equals(use))
            {
                IOrderLocals locals = GetLocals<IOrderLocals>(typeof(IOrderLocals));
                locals.LineCount = 3;
                // Stores whether a second GetLocals call in the same run returns the very same
                // object.
                services.SetDataItem("SameLocals", ReferenceEquals(locals, GetLocals<IOrderLocals>(typeof(IOrderLocals))));
            }
            else if ("facade".Equals(use))
            {
                services.SetDataItem("Description", GetFacade<IOrderFacade>(typeof(IOrderFacade)).Describe());
            }
            else if ("missing-facade".Equals(use))
            {
                // The result is not used: the call is made only for the failure it raises.
                GetFacade<IAuditFacade>(typeof(IAuditFacade));
            }
        }

        /// <summary>
        /// Builds a one-field list whose context name is a bundle key and whose ContextId stays
        /// "field.id".
        /// </summary>
        private static SpcfList<SpcfValidationErrorDetailField> Fields(string contextName)
        {
            SpcfValidationErrorDetailField field = new SpcfValidationErrorDetailField();
            field.ContextName = contextName;
            field.ContextId = "field.id";
            SpcfList<SpcfValidationErrorDetailField> fields = new SpcfList<SpcfValidationErrorDetailField>();
            fields.Add(field);
            return fields;
        }
    }

    /// <summary>
    /// Records the entity and value it was run with.
    /// </summary>
    public class NameSetOrchestration : SpcfPropertyOrchestrationBase<SpcfEntity, string>
    {
        /// <summary>
        /// Static, so it keeps the entity of the last run across tests.
        /// </summary>
        public static SpcfEntity SeenEntity;

        public override void OnExecute(ISpcfMicroOrchestrationServices services)
        {
            SeenEntity = Entity;
            Trail.Record("set Name=" + Value);
        }
    }

    /// <summary>
    /// Setting the nickname sets the name of the same entity to the same value, through the entity
    /// layer's property-logic delegate.
    /// </summary>
    public class NicknameSetOrchestration : SpcfPropertyOrchestrationBase<SpcfEntity, string>
    {
        public override void OnExecute(ISpcfMicroOrchestrationServices services)
        {
            // Re-enters the property-logic delegate for the same entity while this run is still in
            // progress. The nested set of Name runs NameSetOrchestration and answers
            // SPCF_PROPERTY_CONTINUE, which is recorded.
            SpcfEntityEnumerations.SpcfPropertyProcessing inner = SpcfEntityInfo.PropertyLogicDelegate.Execute(
                Entity, SpcfEntityEnumerations.SpcfPropertyAccess.SPCF_PROPERTY_SET, new SpcfAbstractPropertyDefinition("Name"), Value);
            Trail.Record("inner " + inner);
        }
    }

    public class FullNameGetOrchestration : SpcfPropertyOrchestrationBase<SpcfEntity, object>
    {
        public override void OnExecute(ISpcfMicroOrchestrationServices services)
        {
            // This value is what the delegate's GetCalculatedValue hands back for the property.
            services.SetCalculatedPropertyValue("Ada Lovelace");
        }
    }

    /// <summary>
    /// Replaces the basic CRUD: hands back an entity of its own through the specialization-leaf flag.
    /// </summary>
    public class SpecializedCrudOrchestration : SpcfCrudOrchestrationBase<SpcfEntity>
    {
        public static SpcfEntity Replacement;

        public override void OnExecute(ISpcfMicroOrchestrationServices services)
        {
            // TypeString is the entity's own leaf type, for example Test.Supplier, even when the
            // orchestration is registered on Test.Organization.
            Trail.Record("specialized " + Entity.EntityInfo.Definition.TypeString);
            Replacement = new SpcfEntity(Entity.EntityInfo.Definition);
            // The engine provides the "Entity" and leaf-flag data items. Setting the flag stops
            // the basic CRUD, so the entity service is not called and the caller gets Replacement.
            services.SetDataItem("Entity", Replacement);
            ((SpcfMutableBoolean)services.GetDataItem("micro-orchestration-specialization-leaf")).Value = true;
        }
    }

    /// <summary>
    /// Records its class's name when it runs.
    /// </summary>
    public abstract class RecordingCrudOrchestration : SpcfCrudOrchestrationBase<SpcfEntity>
    {
        public override void OnExecute(ISpcfMicroOrchestrationServices services)
        {
            // GetType gives the concrete subclass, so each empty subclass below records its own
            // name.
            Trail.Record(GetType().Name);
        }
    }

    public class AccountCreate : RecordingCrudOrchestration
    {
    }

    public class PartyDeleteBase : RecordingCrudOrchestration
    {
    }

    public class PartyDeleteExtension : RecordingCrudOrchestration
    {
    }

    public class SupplierDelete : RecordingCrudOrchestration
    {
    }
}
