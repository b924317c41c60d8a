using System;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	/// <summary>
	/// Marks a hand orchestration's nested class as the facade for the interfaces it implements;
	/// GetFacade creates its "Impl" counterpart.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class Facade : Attribute
	{
	}

	/// <summary>
	/// Marks a hand orchestration's nested class as the facade for a collection; found by GetFacade
	/// as a Facade is.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
	public class FacadeCollection : Attribute
	{
	}
}
