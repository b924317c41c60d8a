/*
 * Sets up a process-wide micro-orchestration engine and runs the "PriceOrder" command twice,
 * printing either the result items or the validation errors. Main registers the entity service and
 * the transaction manager, initializes the engine and registers it as "MicroOrchestration".
 * SpcfMicroOrchestrationCommand.Execute looks the engine up by that name, so all registration must
 * come before any PriceOrder call. PriceOrder fills a new command's data items and reads Total and
 * Receipt back from the same command after the run.
 */
using System;
using Intuit.Spc.Foundations.Component.Factory;
using Intuit.Spc.Foundations.Component.Transaction;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Subsystem.DataAccess.EntityServices;
using Intuit.Spc.Foundations.Subsystem.Orchestration;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace OrderExample
{
    /// <summary>
    /// Plays the application: sets up the engine, then runs the "PriceOrder" orchestration twice.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            SpcfComponentFactory.Instance.RegisterComponent("EntityService", new SpcfInMemoryEntityService());
            SpcfComponentFactory.Instance.RegisterComponent("TransactionManager", new SpcfTransactionManager());
            SpcfMicroOrchestration engine = new SpcfMicroOrchestration();
            engine.Initialize();
            SpcfComponentFactory.Instance.RegisterComponent("MicroOrchestration", engine);

            PriceOrder("  Ada Lovelace ", 3, 12.50m);
            // The customer name is empty, which OnValidate of PriceOrderOrchestration answers with
            // a ValidationError and a detail on field Customer.
            PriceOrder("", 1, 4.00m);

            engine.Uninitialize();
        }

        private static void PriceOrder(string customer, int quantity, decimal unitPrice)
        {
            SpcfMicroOrchestrationCommand command = new SpcfMicroOrchestrationCommand();
            command.MicroOrchestrationName = "PriceOrder";
            command.PrepareDataForExecute("Customer", customer);
            command.PrepareDataForExecute("Quantity", quantity);
            command.PrepareDataForExecute("UnitPrice", unitPrice);
            // Prints the name as passed, padding included, so it can be compared with the trimmed
            // name in the receipt.
            Console.WriteLine("PriceOrder for customer '" + customer + "', " + quantity + " x " + unitPrice);
            try
            {
                command.Execute();
                Console.WriteLine("  Total:   " + command.GetDataItemMapEntry("Total"));
                Console.WriteLine("  Receipt: " + command.GetDataItemMapEntry("Receipt"));
            }
            catch (SpcfValidationException e)
            {
                Console.WriteLine("  " + e.GetType().Name + ": " + e.Message);
                foreach (SpcfValidationErrorDetail detail in e.ErrorDetailList)
                {
                    Console.WriteLine("  - " + detail.Severity + " in " + detail.Category + ": " + detail.ProblemMessage
                                      + " (" + detail.SolutionMessage + ")");
                    foreach (SpcfValidationErrorDetailField field in detail.ValidationErrorDetailFieldList)
                    {
                        Console.WriteLine("    field: " + field.ContextName);
                    }
                }
            }
        }
    }
}
