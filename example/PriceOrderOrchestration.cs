/*
 * Prices one order line as a micro-orchestration over named data items. OnPreValidate trims
 * Customer and turns a missing one into an empty string, so OnValidate can read its Length without
 * a null check. OnValidate reports an empty name as a validation error detail tied to the Customer
 * field. OnExecute multiplies Quantity by UnitPrice into Total, and OnPostExecute formats Receipt
 * from all four items, so it needs Total to be written first.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace OrderExample
{
    /// <summary>
    /// Prices an order line: reads "Customer", "Quantity" and "UnitPrice", leaves "Total" and "Receipt".
    /// </summary>
    public class PriceOrderOrchestration : SpcfOrchestrationBase
    {
        public override SpcfMicroOrchestrationAtomReturnEnum OnPreValidate(ISpcfMicroOrchestrationServices services)
        {
            services.SetDataItem("Customer", ((string)services.GetDataItem("Customer") ?? "").Trim());
            return SpcfMicroOrchestrationAtomReturnEnum.Succeeded;
        }

        public override SpcfMicroOrchestrationAtomReturnEnum OnValidate(ISpcfMicroOrchestrationServices services)
        {
            if (((string)services.GetDataItem("Customer")).Length > 0)
            {
                return SpcfMicroOrchestrationAtomReturnEnum.Succeeded;
            }
            SpcfValidationErrorDetailField field = new SpcfValidationErrorDetailField();
            field.ContextName = "Customer";
            SpcfList<SpcfValidationErrorDetailField> fields = new SpcfList<SpcfValidationErrorDetailField>();
            fields.Add(field);
            services.AddValidationErrorDetail("Order", null, null, null, "The customer's name is empty",
                                              "Error", "Enter the customer's name", null, fields);
            return SpcfMicroOrchestrationAtomReturnEnum.ValidationError;
        }

        public override void OnExecute(ISpcfMicroOrchestrationServices services)
        {
            // These are unboxing casts: Quantity must hold an int and UnitPrice a decimal, or an
            // InvalidCastException follows. For 3 and 12.50m, Total is 37.50.
            decimal total = (int)services.GetDataItem("Quantity") * (decimal)services.GetDataItem("UnitPrice");
            services.SetDataItem("Total", total);
        }

        public override void OnPostExecute(ISpcfMicroOrchestrationServices services)
        {
            // For the first order in Program, with a period as the decimal separator, this gives
            // "Ada Lovelace: 3 x 12.50 = 37.50".
            services.SetDataItem("Receipt", services.GetDataItem("Customer") + ": " + services.GetDataItem("Quantity")
                                 + " x " + services.GetDataItem("UnitPrice") + " = " + services.GetDataItem("Total"));
        }
    }
}
