/*
 * Declares one interface per primitive type plus a generic ISpcfMutable<T>, each exposing only a
 * readable and writable Value. A holder can be passed to other code, which can then change its
 * contents in place for everyone holding the same reference.
 */
namespace Intuit.Spc.Foundations.Subsystem.Orchestration.Services
{
    /// <summary>
    /// <para>ISpcfMutable is the interface for mutable types for which you can get or set values through parameter
    /// lists or <code>Value</code> properties</para>
    /// </summary>
    public interface ISpcfMutableBoolean
    {
        bool Value
        {
            get;
            set;
        }

    }

    public interface ISpcfMutableByte
    {
        byte Value
        {
            get;
            set;
        }

    }

    public interface ISpcfMutableChar
    {
        char Value
        {
            get;
            set;
        }

    }

    public interface ISpcfMutableDouble
    {
        double Value
        {
            get;
            set;
        }

    }

    public interface ISpcfMutableFloat
    {
        float Value
        {
            get;
            set;
        }

    }

    public interface ISpcfMutableInt
    {
        int Value
        {
            get;
            set;
        }

    }

    public interface ISpcfMutableLong
    {
        long Value
        {
            get;
            set;
        }

    }

    public interface ISpcfMutableShort
    {
        short Value
        {
            get;
            set;
        }

    }

    public interface ISpcfMutableString
    {
        string Value
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Covers any type without its own interface above; ISpcfMutableString and
    /// ISpcfMutable&lt;string&gt; are separate, unrelated interfaces, so an implementer of one is
    /// not usable as the other.
    /// </summary>
    public interface ISpcfMutable<T>
    {
        T Value
        {
            get;
            set;
        }

    }
}
