/*
 * Holds an orchestration's named data items in a string-keyed map, together with an execution-unit
 * status and a general status object created fresh for each container. The data methods pass
 * straight through to the map, and DataItemMap exposes that same map, so changes made through
 * either route are seen by both.
 */
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer
{
	public class SpcfDataContainer 
	{
		private SpcfMap<string, object> mDataItemMap; 
		private SpcfMoEuStatus mExecutionUnitStatus;
		private ISpcfStatus mSpcfStatus;

		public SpcfDataContainer()
		{
			SpcfFactory factory = SpcfFactory.Instance;
			mDataItemMap = factory.CreateHashMap<string, object>();

			//for generic support of state
			mExecutionUnitStatus = new SpcfMoEuStatus();

			mSpcfStatus = new SpcfStatus();
		}

		/// <summary>
		/// Uses the caller's map object itself rather than a copy, so the caller and this container
		/// see each other's changes; a null map is not checked here and makes every data method
		/// fail with a NullReferenceException.
		/// </summary>
		public SpcfDataContainer(SpcfMap<string, object> dataItems)
		{
			mDataItemMap = dataItems;
			mExecutionUnitStatus = new SpcfMoEuStatus();
			//for generic support of state
			mSpcfStatus = new SpcfStatus();
		}
		
		public virtual object GetDataItem(string dataName)
		{
			object retItem = mDataItemMap.GetItem(dataName);
			return retItem;
		}

		public virtual object SetDataItem(string dataName, object dataValue)
		{
			mDataItemMap.Add(dataName, dataValue);
			return dataValue;
		}

		public virtual bool ContainsDataItem(string dataName)
		{
			if (mDataItemMap.ContainsKey(dataName))
			{
				return true;
			}
			return false;
		}

		public virtual object RemoveDataItem(string dataName)
		{
			object retItem = mDataItemMap.Remove(dataName);
			return retItem;
		}

		public virtual SpcfMap<string, object> DataItemMap
		{
			get
			{
				return mDataItemMap;
			}
		}

		public virtual SpcfMoEuStatus ExecutionUnitStatus
		{
			get
			{
				return mExecutionUnitStatus;
			}
		}

		public virtual ISpcfStatus ISpcfStatus
		{
			get
			{
				return mSpcfStatus;
			}
		}

	}
}
