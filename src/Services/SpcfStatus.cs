/*
 * Keeps a status record as name-to-object entries in a linked hash map. The typed properties read
 * and write fixed names such as "Message", "StatusCode", "State", "TimeStarted" and "TimeEnded".
 * Writes go through AddEntry, which ignores a null name or null contents, so setting a property to
 * null keeps its old value. Most getters cast the stored object directly, so a value-type property
 * read when its entry holds nothing throws; StatusCode is the exception and falls back to Unknown.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Util;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services{
public class SpcfStatus:ISpcfStatus{
  private SpcfLinkedHashMap<String,Object> mStatusArray;
  private SpcfFactory mFactory;
  private SpcfLogger mLogger;
  internal virtual void InitializeLogger(){
    this.mLogger=SpcfLogManager.GetLogger(typeof(SpcfExecutionPlan));
  }
  public SpcfStatus(){
    if(this.mFactory==null){
      this.mFactory=SpcfFactory.Instance;
    }//if
    if(this.mStatusArray==null){
      this.mStatusArray=this.mFactory.CreateLinkedHashMap<String,Object>();
    }//if
    this.InitializeLogger();
  }//SpcfStatus
  /// <summary>
  /// The existing key is removed before Add, so a second write with the same name replaces the old
  /// entry instead of meeting a duplicate key.
  /// </summary>
  public virtual void AddEntry(String name,Object contents){
    if(name==null){
      return;
    }//if
    // Null contents are dropped silently, so an entry cannot be cleared through this method.
    if(contents==null){
      return;
    }//if
    if(this.mStatusArray.ContainsKey(name)){
      this.mStatusArray.Remove(name);
    }//if
    this.mStatusArray.Add(name,contents);
  }//AddEntry
  public virtual Object GetEntry(String name){
    if(name==null){
      return null;
    }//if
    var genObject=this.mStatusArray.GetItem(name);
    return genObject;
  }//GetEntry
  /// <summary>
  /// Writes every entry both to the console and to the debug log. The Debug call is not guarded by
  /// a level check, unlike the factory's helpers.
  /// </summary>
  public virtual void DumpEntries(){
    var statusArrayEnumerator=this.mStatusArray.Iterator;
    int index=0;
    while(statusArrayEnumerator.HasNext()){
      statusArrayEnumerator.Next();
      var mapEntry=statusArrayEnumerator.Current;
      var statusArrayName="mStatusArray["+index+"] name="+mapEntry.KeyItem+" value="+mapEntry.ValueItem;
      Console.WriteLine(statusArrayName);
      this.mLogger.Debug(statusArrayName);
      index=index+1;
    }//while
  }//DumpEntries
  /// <summary>
  /// The copy gets the same names in the same order, and each value is the same object reference. A
  /// list stored under "ValidationErrorDetails" is therefore shared, not duplicated.
  /// </summary>
  public virtual SpcfStatus CopySpcfStatus(){
    SpcfStatus newStatus=new SpcfStatus();
    var statusArrayEnumerator=this.mStatusArray.Iterator;
    while(statusArrayEnumerator.HasNext()){
      statusArrayEnumerator.Next();
      var mapEntry=statusArrayEnumerator.Current;
      newStatus.AddEntry(mapEntry.KeyItem,mapEntry.ValueItem);
    }//while
    return newStatus;
  }//CopySpcfStatus
  public override String ToString(){
    Object item=this.GetEntry("Message");
    return (String)item;
  }//toString
  public virtual void AppendStatusMessage(ISpcfStatus statusObject){
    Object item=this.GetEntry("Message");
    // With no message yet, item is null, which concatenates as an empty string. Appending "failed"
    // then stores " failed", with a leading space.
    String newMessage=item+" "+statusObject.StatusMessage;
    this.AddEntry("Message",newMessage);
  }//AppendStatusMessage
  /// <summary>
  /// Returns its argument unchanged; a null list is not stored, because AddEntry ignores null.
  /// </summary>
  public virtual SpcfList<SpcfValidationErrorDetail> SetValidationErrorDetailList(SpcfList<SpcfValidationErrorDetail> errorDetailList){
    this.AddEntry("ValidationErrorDetails",errorDetailList);
    return errorDetailList;
  }
  /// <summary>
  /// Gives the elapsed milliseconds, or 0 when the run has not started or the ending time comes
  /// before the start. An unset end means the run is still going, so the current time is used. For
  /// example, a start of 1000 and an end of 1500 give 500; a start of 1000 with an end of 0 gives
  /// the time now minus 1000; a start of 5000 and an end of 3000 give 0.
  /// </summary>
  public virtual Int64 RunTime{
    get{
      Object objTimeStarted=this.mStatusArray.GetItem("TimeStarted");
      Object objTimeEnded=this.mStatusArray.GetItem("TimeEnded");
      // Both entries must hold Int64 values; a missing or differently typed entry makes these
      // unboxing casts throw before the zero checks are reached.
      Int64 timeStarted=(Int64)objTimeStarted;
      Int64 timeEnded=(Int64)objTimeEnded;
      if(timeStarted==0){
        return 0;
      }//if
      if(timeEnded==0){
        timeEnded=SpcfCalendar.Now.TimeInMilliseconds;
      }//if
      if(timeStarted>timeEnded){
        return 0;
      }//if
      return (timeEnded-timeStarted);
    }
  }//getRunTime
  public virtual int CurrentAtom{
    get{
      Object item=this.mStatusArray.GetItem("CurrentAtom");
      int current=(int)item;
      return current;
    }
  }//getCurrentAtom
  public virtual SpcfMicroOrchestrationPhaseEnum CurrentPhase{
    get{
      Object item=this.mStatusArray.GetItem("CurrentPhase");
      SpcfMicroOrchestrationPhaseEnum current=(SpcfMicroOrchestrationPhaseEnum)item;
      return current;
    }
  }//getCurrentPhase
  public virtual Int64 EndTime{
    get{
      Object item=this.mStatusArray.GetItem("TimeEnded");
      Int64 current=(Int64)item;
      return current;
    }
  }//getEndTime
  public virtual int NumberOfAtoms{
    get{
      Object item=this.mStatusArray.GetItem("TotalAtomCount");
      int current=(int)item;
      return current;
    }
  }//getNumberOfAtoms
  public virtual Int64 StartTime{
    get{
      Object item=this.mStatusArray.GetItem("TimeStarted");
      Int64 current=(Int64)item;
      return current;
    }
  }//getStartTime
  /// <summary>
  /// Write-only: the value is stored under "ResourceId", and no getter in this class reads it back.
  /// </summary>
  public virtual int StatusResourceId{
    set{
      this.AddEntry("ResourceId",value);
    }
  }//setStatusResourceId
  public virtual SpcfMicroOrchestrationStatusCodeEnum StatusCode{
    get{
      Object item=this.GetEntry("StatusCode");
      // The only getter here with a default. A status that never had a code reads as Unknown
      // instead of throwing.
      SpcfMicroOrchestrationStatusCodeEnum current=SpcfMicroOrchestrationStatusCodeEnum.Unknown;
      if(item!=null){
        current=(SpcfMicroOrchestrationStatusCodeEnum)item;
      }//if
      return current;
    }
    set{
      this.AddEntry("StatusCode",value);
    }
  }//getStatusCode
  public virtual String StatusMessage{
    get{
      Object item=this.GetEntry("Message");
      return (String)item;
    }
    set{
      this.AddEntry("Message",value);
    }
  }//getStatusMessage
  public virtual SpcfStateEnum StatusState{
    get{
      Object item=this.GetEntry("State");
      SpcfStateEnum state=(SpcfStateEnum)item;
      return state;
    }
    set{
      this.AddEntry("State",value);
    }
  }//setStatusState
  public virtual Exception ContainedException{
    get{
      Object item=this.GetEntry("LinkedException");
      return (Exception)item;
    }
    set{
      this.AddEntry("LinkedException",value);
    }
  }//getContainedException
  public virtual SpcfList<SpcfValidationErrorDetail> ValidationErrorDetailList{
    get{
      var item=(SpcfList<SpcfValidationErrorDetail>)this.GetEntry("ValidationErrorDetails");
      return item;
    }
  }//getValidationErrorDetailList
}//SpcfStatus
}
