/*
 * Routes entity property reads and writes through a property micro-orchestration when one is
 * registered for the entity type, property name and action. Execute turns the run's
 * PropertyProcessing text into a processing decision. GetCalculatedValue runs a "get" and returns
 * the "Value" data item as it stands after the run.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Component.Factory;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;
using SpcfPropertyAccess=Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityEnumerations.SpcfPropertyAccess;
using SpcfPropertyProcessing=Intuit.Spc.Foundations.Subsystem.DataAccess.Entity.SpcfEntityEnumerations.SpcfPropertyProcessing;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services{
public class SpcfPropertyLogicDelegate:ISpcfPropertyLogicDelegate{
  public SpcfPropertyLogicDelegate(){
  }//SpcfPropertyLogicDelegate
  /// <summary>
  /// Returns COMMIT when no property micro-orchestration is registered. Otherwise the command is
  /// run and its PropertyProcessing text is mapped. For example, "continue" gives CONTINUE,
  /// "commit" gives COMMIT, and null or any other text gives HANDLED.
  /// </summary>
  public virtual SpcfPropertyProcessing Execute(SpcfEntity owningEntity,SpcfPropertyAccess propertyAccess,SpcfAbstractPropertyDefinition abstractPropertyDefinition,Object propertyValue){
    SpcfEntityType entityType=owningEntity.EntityInfo.Definition;
    String entityTypeString=entityType.TypeString;
    String propertyName=abstractPropertyDefinition.Name;
    // Only SPCF_PROPERTY_SET counts as "set"; every other access value is looked up as "get".
    String action="get";
    if(SpcfPropertyAccess.SPCF_PROPERTY_SET==propertyAccess){
      action="set";
    }//if
    // The component is fetched by name on every call and not cached, so each call sees what the
    // factory returns at that moment.
    SpcfMicroOrchestration moComponent=SpcfComponentFactory.Instance.GetComponent<SpcfMicroOrchestration>("MicroOrchestration");
    Boolean isPropertyMo=moComponent.HasPropertyMicroOrchestration(entityTypeString,propertyName,action);
    if(!isPropertyMo){
      return SpcfPropertyProcessing.SPCF_PROPERTY_COMMIT;
    }//if
    SpcfPropertyLogicCommand command=new SpcfPropertyLogicCommand();
    command.EntityTypeString=entityTypeString;
    command.PropertyName=propertyName;
    command.Action=action;
    command.PropertyLogicCommandEntity=owningEntity;
    command.PropertyLogicCommandValue=propertyValue;
    command.Execute();
    SpcfPropertyProcessing processing=SpcfPropertyProcessing.SPCF_PROPERTY_HANDLED;
    String processingDecision=command.PropertyProcessing;
    // The comparison is exact and case-sensitive, so "Commit" or "CONTINUE" falls through to
    // HANDLED.
    if(processingDecision!=null&&"continue".Equals(processingDecision)){
      processing=SpcfPropertyProcessing.SPCF_PROPERTY_CONTINUE;
    }//if
    if(processingDecision!=null&&"commit".Equals(processingDecision)){
      processing=SpcfPropertyProcessing.SPCF_PROPERTY_COMMIT;
    }//if
    return processing;
  }//Execute
  /// <summary>
  /// Unlike Execute, this has no fallback. A calculated property with no registered "get"
  /// micro-orchestration is an error, so it throws SpcfInvalidOperationException.
  /// </summary>
  public virtual Object GetCalculatedValue(SpcfEntity owningEntity,SpcfAbstractPropertyDefinition abstractPropertyDefinition){
    SpcfEntityType entityType=owningEntity.EntityInfo.Definition;
    String entityTypeString=entityType.TypeString;
    String propertyName=abstractPropertyDefinition.Name;
    String action="get";
    SpcfMicroOrchestration moComponent=SpcfComponentFactory.Instance.GetComponent<SpcfMicroOrchestration>("MicroOrchestration");
    Boolean isPropertyMo=moComponent.HasPropertyMicroOrchestration(entityTypeString,propertyName,action);
    if(!isPropertyMo){
      String exceptionMessage="Cannot get value of calculated "+abstractPropertyDefinition.EntityInfo.SafeDisplayName+" because no property Micro-Orchestration is registered";
      throw new SpcfInvalidOperationException(exceptionMessage,0,0,SpcfArchitectureModuleEnum.MicroOrchestration.Id);
    }//if
    SpcfPropertyLogicCommand command=new SpcfPropertyLogicCommand();
    command.EntityTypeString=entityTypeString;
    command.PropertyName=propertyName;
    command.Action=action;
    command.PropertyLogicCommandEntity=owningEntity;
    // The value is sent as null, and the result is whatever the run left in the command's "Value"
    // entry afterwards.
    command.PropertyLogicCommandValue=null;
    command.Execute();
    Object result=command.GetDataItemMapEntry("Value");
    return result;
  }
}//SpcfPropertyLogicDelegate
}
