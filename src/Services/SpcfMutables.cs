/*
 * Holder classes that each wrap one value behind a read/write Value property. Code that shares the
 * holder object can change the value and see changes made by others. There is a generic holder and
 * one for each of several primitive types and string; each can be built empty or with a starting
 * value.
 */
using System;
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services{
public class SpcfMutable<T>:ISpcfMutable<T>{
  /// <summary>
  /// default(T) is null for reference types and zero or false for value types, so a holder built
  /// with the empty constructor of a reference type holds null.
  /// </summary>
  private T mValue=default(T);
  public SpcfMutable(){}
  public SpcfMutable(T inputValue){
    this.mValue=inputValue;
  }
  public virtual T Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutable

/// <summary>
/// Each typed holder below follows the same pattern as SpcfMutable&lt;T&gt;, with its own interface
/// and a fixed value type.
/// </summary>
public class SpcfMutableBoolean:ISpcfMutableBoolean{
  private Boolean mValue;
  public SpcfMutableBoolean(){}
  public SpcfMutableBoolean(Boolean inputValue){
    this.mValue=inputValue;
  }
  public virtual Boolean Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableBoolean

public class SpcfMutableByte:ISpcfMutableByte{
  private Byte mValue;
  public SpcfMutableByte(){}
  public SpcfMutableByte(Byte inputValue){
    this.mValue=inputValue;
  }
  public virtual Byte Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableByte

public class SpcfMutableChar:ISpcfMutableChar{
  /// <summary>
  /// The empty constructor leaves this holder at 'Z', not at the char default of '\0'.
  /// </summary>
  private char mValue='Z';
  public SpcfMutableChar(){}
  public SpcfMutableChar(char inputValue){
    this.mValue=inputValue;
  }
  public virtual char Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableChar

public class SpcfMutableDouble:ISpcfMutableDouble{
  private Double mValue;
  public SpcfMutableDouble(){}
  public SpcfMutableDouble(Double inputValue){
    this.mValue=inputValue;
  }
  public virtual Double Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableDouble

public class SpcfMutableFloat:ISpcfMutableFloat{
  private float mValue;
  public SpcfMutableFloat(){}
  public SpcfMutableFloat(float inputValue){
    this.mValue=inputValue;
  }
  public virtual float Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableFloat

public class SpcfMutableInt:ISpcfMutableInt{
  /// <summary>
  /// Numeric holders built with the empty constructor start at zero, from the field defaults.
  /// </summary>
  private Int32 mValue;
  public SpcfMutableInt(){}
  public SpcfMutableInt(Int32 inputValue){
    this.mValue=inputValue;
  }
  public virtual Int32 Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableInt

public class SpcfMutableLong:ISpcfMutableLong{
  private Int64 mValue;
  public SpcfMutableLong(){}
  public SpcfMutableLong(Int64 inputValue){
    this.mValue=inputValue;
  }
  public virtual Int64 Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableLong

public class SpcfMutableShort:ISpcfMutableShort{
  private Int16 mValue;
  public SpcfMutableShort(){}
  public SpcfMutableShort(Int16 inputValue){
    this.mValue=inputValue;
  }
  public virtual Int16 Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableShort

public class SpcfMutableString:ISpcfMutableString{
  /// <summary>
  /// Starts as an empty string, not null, when built with the empty constructor. The other
  /// constructor and the setter do not check for null, so null can still be stored.
  /// </summary>
  private String mValue="";
  public SpcfMutableString(){}
  public SpcfMutableString(String inputValue){
    this.mValue=inputValue;
  }
  public virtual String Value{
    get{
      return this.mValue;
    }
    set{
      this.mValue=value;
    }
  }
}//SpcfMutableString
}
