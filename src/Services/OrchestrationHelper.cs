using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	/// <summary>
	/// Gives a hand orchestration the data container of its run.
	/// </summary>
	public class OrchestrationHelper
	{
		/// <summary>
		/// Sets the internal data container of an SpcfOrchestrationBase; other ISpcfOrchestration
		/// implementations reach their data through the services they are called with.
		/// </summary>
		public static void SetUpDataContainer(ISpcfOrchestration orchestration, SpcfDataContainer dataContainer)
		{
			SpcfOrchestrationBase orchestrationBase = orchestration as SpcfOrchestrationBase;
			if (orchestrationBase != null) {
				orchestrationBase.DataContainer = dataContainer;
			}
		}
	}
}
