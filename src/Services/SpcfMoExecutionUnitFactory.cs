/*
 * Builds what a micro-orchestration command needs before it runs: a manager that wraps the
 * command's data items, and the list of delegates registered for it. CreateDelegateList gets the
 * delegates from the metadata held by the factory. It passes each delegate to
 * LoadMicroOrchestration, which creates an instance of the type the delegate names and files it
 * into one of two object slots. CleanDelegateList then drops every delegate left with both slots
 * empty. When a type cannot be created, the SkipNonExistMicroOrchestration setting decides whether
 * the whole call fails or only that delegate is dropped.
 */
using System;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Primary.Logging;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using Intuit.Spc.Foundations.Subsystem.Orchestration.DataContainer;
using Intuit.Spc.Foundations.Subsystem.Orchestration.ExecutionUnit;
using Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData;
using Intuit.Spc.Foundations.Portability.Reflect;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services{
/// <summary>
/// Holds no per-command state beyond the metadata and logger, so one instance can serve any number
/// of commands.
/// </summary>
public class SpcfMoExecutionUnitFactory{
  private SpcfMoMetaData mOrchMetaData;
  private SpcfLogger mLogger;
  public SpcfMoExecutionUnitFactory(){
    // Must run first, because LogTrace and LogDebug dereference mLogger without a null check.
    this.InitializeLogger();
    this.LogTrace("Enter: SpcfMoExecutionUnitFactory constructor");
    this.mOrchMetaData=new SpcfMoMetaData();
    this.LogTrace("Exit: SpcfMoExecutionUnitFactory constructor");
  }//SpcfMoExecutionUnitFactory
  private void InitializeLogger(){
    this.mLogger=SpcfLogManager.GetLogger(typeof(SpcfMoExecutionUnitFactory));
  }
  public virtual SpcfMoEuManager CreateExecutionUnit(ISpcfMicroOrchestrationCommand command){
    this.LogTrace("Enter: createExecutionUnit");
    // Only the concrete SpcfMicroOrchestrationCommand is accepted; any other implementation of the
    // interface makes this cast throw InvalidCastException.
    var microOrchestrationCommand=(SpcfMicroOrchestrationCommand)command;
    this.LogTrace("Creating a SpcfDataContainer");
    var dataMap=microOrchestrationCommand.DataItemMap;
    // The new container is built from the command's DataItemMap, which is where the command keeps
    // its data items.
    var dataContainer=new SpcfDataContainer(dataMap);
    this.LogTrace("Creating an Execution Unit");
    var result=new SpcfMoEuManager(dataContainer);
    this.LogTrace("Exit: createExecutionUnit");
    return result;
  }
  public virtual SpcfMoDelegate[] CreateDelegateList(ISpcfMicroOrchestrationCommand command){
    this.LogTrace("Enter: createDelegateList");
    this.LogTrace("Lookup Micro-Orchestration");
    SpcfMoDelegate[] delegateList=this.mOrchMetaData.LookupMicroOrchestration(command);
    // A null result means the name is unknown to the metadata, and the only outcome is an
    // exception.
    if(delegateList==null){
      String exceptionMessage="Micro-Orchestration "+command.MicroOrchestrationName+" not found in meta data.MicroOrchestration may not have been registered in the Database!";
      this.LogTrace("Exit by exception: createDelegateList");
      throw new SpcfMicroOrchestrationFailedException(exceptionMessage);
    }//if
    // An empty array only logs here; the loop and the clean step then run over nothing, and the
    // empty array is returned.
    if(delegateList.Length==0){
      this.LogDebug("MicroOrchestration Metadata lookup failed - Exception should have been thrown already!"+"No delegate found for "+command.MicroOrchestrationName);
    }//if
    if(delegateList.Length>0){
      this.LogDebug("MicroOrchestration Metadata lookup found "+delegateList.Length+" delegate(s) for "+command.MicroOrchestrationName);
    }//if
    int count=0;
    // Each delegate is changed in place: its hand flag and object slots are set, so later steps
    // read the loaded state from the same array.
    for(count=0;count<delegateList.Length;count++){
      this.LoadMicroOrchestration(delegateList[count]);
    }//for
    // Loads that were skipped left both slots null, so this step removes them. The caller gets
    // only delegates that have an object to run.
    delegateList=this.CleanDelegateList(delegateList);
    this.LogTrace("Exit: createDelegateList");
    return delegateList;
  }//createDelegateList
  public virtual void LoadMicroOrchestration(SpcfMoDelegate aMoDelegate){
    this.LogTrace("Enter: loadMicroOrchestration");
    Object newInstance=null;
    String definedAt=aMoDelegate.DefinedAt;
    try{
      Type type=SpcfEntityNamesAndTypes.GetTypeFromTypeString(definedAt,false);
      newInstance=SpcfClass.CreateInstanceFromType(type);
      // Reset before the interface check, so a delegate loaded a second time does not keep a stale
      // true flag.
      aMoDelegate.HandMicroOrchestration=false;
      //Check whether is a hand logic orchestration class
      if(newInstance is ISpcfOrchestration){
        aMoDelegate.HandMicroOrchestration=true;
      }//if
    }catch(Exception e){
      newInstance=null;
      String exceptionMessage="Micro-Orchestration "+aMoDelegate.MicroOrchestrationName+" failed to load";
      this.mLogger.Info(exceptionMessage);
      this.LogDebug(exceptionMessage);
      // With the setting off, the load failure is wrapped and rethrown. The finally block still
      // runs first and clears both slots.
      if(!SpcfMicroOrchestrationProperties.Instance.SkipNonExistMicroOrchestration()){
        this.LogTrace("Micro-Orchestration failed to load exception forced: loadMicroOrchestration");
        throw new SpcfMicroOrchestrationFailedException(exceptionMessage,e);
      }//if
    }finally{
      // After a failure newInstance is null, so whichever branch runs, both slots end up null.
      // That is the state CleanDelegateList treats as invalid.
      if(aMoDelegate.IsHandMicroOrchestration()){
        aMoDelegate.HandMicroOrchestrationObject=(ISpcfOrchestration)newInstance;
        aMoDelegate.MicroOrchestrationObject=null;
      }else{
        aMoDelegate.HandMicroOrchestrationObject=null;
        // A loaded type that is not ISpcfOrchestration must implement
        // ISpcfCompiledMicroOrchestration, or this cast throws from inside the finally block.
        aMoDelegate.MicroOrchestrationObject=(ISpcfCompiledMicroOrchestration)newInstance;
      }//if
    }//finally
    this.LogTrace("Exit: loadMicroOrchestration");
  }//loadMicroOrchestration
  /// <summary>
  /// Makes two passes, one to count valid delegates and one to copy them, and keeps their order.
  /// For [a, b, c] where only b has no object, the count is 2 and [a, c] is returned. If every
  /// entry is valid, the same array comes back without a copy. Null input gives null.
  /// </summary>
  public virtual SpcfMoDelegate[] CleanDelegateList(SpcfMoDelegate[] aDelegateList){
    this.LogTrace("Enter: cleanDelegateList");
    if(aDelegateList==null){
      this.LogTrace("Exit by null input list: cleanDelegateList");
      return null;
    }//if
    int numValidItems=0;
    int delegateCount=aDelegateList.Length;
    int count=0;
    for(count=0;count<delegateCount;count++){
      if(aDelegateList[count].MicroOrchestrationObject!=null||aDelegateList[count].HandMicroOrchestrationObject!=null){
        numValidItems=numValidItems+1;
      }//if
    }//for
    if(numValidItems==delegateCount){
      this.LogTrace("Exit: cleanDelegateList");
      return aDelegateList;
    }//if
    // The array is sized from the first pass, so the copy loop below has to test exactly the same
    // condition to fill it without gaps or overflow.
    SpcfMoDelegate[] cleanList=new SpcfMoDelegate[numValidItems];
    int count1=0;
    int index=0;
    while(count1<delegateCount){
      if(aDelegateList[count1].MicroOrchestrationObject!=null||aDelegateList[count1].HandMicroOrchestrationObject!=null){
        cleanList[index]=aDelegateList[count1];
        index=index+1;
      }//if
      count1=count1+1;
    }//while
    this.LogTrace("Exit: cleanDelegateList");
    return cleanList;
  }//cleanDelegateList
  /// <summary>
  /// The level is checked before logging, so a disabled trace level costs only this check.
  /// </summary>
  private void LogTrace(String message){
    if(this.mLogger.IsTraceEnabled())this.mLogger.Trace(message);
  }
  private void LogDebug(String message){
    if(this.mLogger.IsDebugEnabled())this.mLogger.Debug(message);
  }
}//SpcfMoExecutionUnitFactory
}
