/*
 * Binds one key of a SpcfDataContainer to a typed Value: reading casts the stored object to T, and
 * writing stores the value under the same key.
 */
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer
{
	public class SpcfDataContainerProxy<T> : ISpcfMutable<T>
    {
		private string mKey;
		private SpcfDataContainer mDataContainer;

		public SpcfDataContainerProxy(SpcfDataContainer dataContainer, string key)
		{
			mDataContainer = dataContainer;
			this.mKey = key;
		}
    
		public virtual T Value
		{
			get
			{
				// Throws InvalidCastException when the stored item is not a T.
				return (T)mDataContainer.GetDataItem(mKey);
			}
			set
			{
				mDataContainer.SetDataItem(mKey, value);
			}
		}
}
}
