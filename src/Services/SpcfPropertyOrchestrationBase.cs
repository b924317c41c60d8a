/*
 * A base class for property orchestrations that reads the "Entity" and "Value" items from the
 * inherited data container and casts them to E and V. If an item does not match its type, the cast
 * throws.
 */
using System;
using Intuit.Spc.Foundations.Primary.Logging;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services{
/// <summary>
/// Getters only; the items are supplied by the command run, not set through this class.
/// </summary>
public abstract class SpcfPropertyOrchestrationBase<E,V>:SpcfOrchestrationBase{
  public SpcfPropertyOrchestrationBase(){
  }//SpcfPropertyOrchestrationBase
  public virtual E Entity{
    get{
      Object dataItemEntity=this.mDataContainer.GetDataItem("Entity");
      return (E)dataItemEntity;
    }//get
  }//Entity
  public virtual V Value{
    get{
      Object dataItemValue=this.mDataContainer.GetDataItem("Value");
      return (V)dataItemValue;
    }//get
  }//Value
}//SpcfPropertyOrchestrationBase
}
