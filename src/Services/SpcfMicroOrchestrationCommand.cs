using Intuit.Spc.Foundations.Component.Factory;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
	/// <summary>
	/// Title: SpcfMicroOrchestrationCommand
	/// Summary: Names the micro-orchestration to run and carries its data items to and from the run.
	/// </summary>
	public class SpcfMicroOrchestrationCommand : ISpcfMicroOrchestrationCommand
	{

		private string mMicroOrchestrationName;
		private string mAuthorizationToken;
		private string mOperation;
		private string mEntityTypeString;
		private string mPropertyName;
		private string mAction;
		private string mPropertyProcessing;
		private bool mAsync;
		private bool mSpecial;
		private SpcfMicroOrchestrationToken mExecutionToken;
		private ISpcfMicroOrchestrationCompletion mClientCompletionHandler;
		private SpcfMap<string, object> mDataItemMap;

		#region Construction

		/// <summary>
		/// Defaults for a plain operation command: synchronous, not special, with no name and no token.
		/// </summary>
		public SpcfMicroOrchestrationCommand()
		{
			MicroOrchestrationName = "";
			Async = false;
			AuthorizationToken = "";
			Operation = "operation";
			Special = false;
			mDataItemMap = SpcfFactory.Instance.CreateHashMap<string, object>();
		}

		#endregion Construction

		#region Behavior

		/// <summary>
		/// Hands this command to the engine registered as "MicroOrchestration"; an asynchronous run
		/// keeps its token as ExecutionToken.
		/// </summary>
		public virtual void Execute()
		{
			SpcfMicroOrchestration mo = MicroOrchestration;
			if (IsAsync()) {
				mExecutionToken = mo.ExecuteAsync(this);
			} else {
				mo.ExecuteSync(this);
			}
		}

		public virtual bool IsAsync()
		{
			return mAsync;
		}

		public virtual bool IsSpecial()
		{
			return mSpecial;
		}

		public virtual ISpcfStatus Status(SpcfMicroOrchestrationToken token)
		{
			return MicroOrchestration.Status(token);
		}

		public virtual void Cancel(SpcfMicroOrchestrationToken token)
		{
			MicroOrchestration.Cancel(token);
		}

		/// <summary>
		/// Puts an item into the data items the run's data container works on.
		/// </summary>
		public virtual void PrepareDataForExecute(string name, object value)
		{
			mDataItemMap.Add(name, value);
		}

		public virtual object GetDataItemMapEntry(string name)
		{
			return mDataItemMap.GetItem(name);
		}

		/// <summary>
		/// The engine the application registered as "MicroOrchestration".
		/// </summary>
		private static SpcfMicroOrchestration MicroOrchestration
		{
			get { return SpcfComponentFactory.Instance.GetComponent<SpcfMicroOrchestration>("MicroOrchestration"); }
		}

		#endregion Behavior

		#region Accessors and Mutators

		public virtual string MicroOrchestrationName
		{
			get { return mMicroOrchestrationName; }
			set { mMicroOrchestrationName = value; }
		}

		public virtual string AuthorizationToken
		{
			get { return mAuthorizationToken; }
			set { mAuthorizationToken = value; }
		}

		public virtual string Operation
		{
			get { return mOperation; }
			set { mOperation = value; }
		}

		public virtual SpcfMicroOrchestrationToken ExecutionToken
		{
			get { return mExecutionToken; }
		}

		public virtual string EntityTypeString
		{
			get { return mEntityTypeString; }
			set { mEntityTypeString = value; }
		}

		public virtual string PropertyName
		{
			get { return mPropertyName; }
			set { mPropertyName = value; }
		}

		public virtual string Action
		{
			get { return mAction; }
			set { mAction = value; }
		}

		public virtual string PropertyProcessing
		{
			get { return mPropertyProcessing; }
			set { mPropertyProcessing = value; }
		}

		public virtual ISpcfMicroOrchestrationCompletion ClientCompletionHandler
		{
			get { return mClientCompletionHandler; }
			set { mClientCompletionHandler = value; }
		}

		public virtual bool Async
		{
			set { mAsync = value; }
		}

		public virtual bool Special
		{
			set { mSpecial = value; }
		}

		/// <summary>
		/// Handed to the run's data container as is, so what the orchestration writes is read back here.
		/// </summary>
		public virtual SpcfMap<string, object> DataItemMap
		{
			get { return mDataItemMap; }
		}

		#endregion // Accessors and Mutators

	}
}
