/*
 * A property command that carries an entity and a value into a micro-orchestration run. Execute
 * adds them as the "Entity" and "Value" data items before the base command runs. The write-only
 * Client setters pass values on to the inherited EntityTypeString, PropertyName and Action.
 */
using System;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services{
public class SpcfPropertyLogicCommand:SpcfMicroOrchestrationCommand{
  private SpcfEntity mEntity;
  private Object mValue;
  public SpcfPropertyLogicCommand():base(){
    this.MicroOrchestrationName="";
    this.Async=false;
    this.AuthorizationToken="";
    // The operation "property" and Special set to true mark this as a property command rather than
    // a named micro-orchestration. This is why MicroOrchestrationName is left empty.
    this.Operation="property";
    this.Special=true;
    this.PropertyLogicCommandEntity=null;
    this.PropertyLogicCommandValue=null;
  }//SpcfPropertyLogicCommand
  public override void Execute(){
    // Both items must be prepared before base.Execute, or the run would not see them. The keys
    // "Entity" and "Value" are the names SpcfPropertyOrchestrationBase reads back.
    this.PrepareDataForExecute("Entity",this.PropertyLogicCommandEntity);
    this.PrepareDataForExecute("Value",this.PropertyLogicCommandValue);
    base.Execute();
  }
  public virtual SpcfEntity PropertyLogicCommandEntity{
    get{
      return this.mEntity;
    }
    set{
      this.mEntity=value;
    }
  }
  public virtual Object PropertyLogicCommandValue{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
  public virtual String ClientEntityTypeString{
    set{
      this.EntityTypeString=value;
    }
  }
  public virtual String ClientPropertyName{
    set{
      this.PropertyName=value;
    }
  }
  public virtual String ClientAction{
    set{
      this.Action=value;
    }
  }
}//SpcfPropertyLogicCommand
}
