// Stand-in for outside code: the framework's portable regular expressions, reflection and resources,
// reduced to what src/ calls and backed by the BCL.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using Intuit.Spc.Foundations.Primary.ExceptionHandling;

namespace Intuit.Spc.Foundations.Portability.Text.RegularExpressions
{
    public class SpcfPattern
    {
        private readonly Regex mRegex;

        public SpcfPattern(string pattern)
        {
            mRegex = new Regex(pattern);
        }

        public virtual SpcfMatcher Matcher(string input)
        {
            return new SpcfMatcher(mRegex, input);
        }
    }

    public class SpcfMatcher
    {
        private readonly Regex mRegex;
        private readonly string mInput;
        private Match mMatch;

        public SpcfMatcher(Regex regex, string input)
        {
            mRegex = regex;
            mInput = input;
        }

        /// <summary>
        /// Moves to the next match; false when there is none.
        /// </summary>
        public virtual bool Find()
        {
            mMatch = mMatch == null ? mRegex.Match(mInput) : mMatch.NextMatch();
            return mMatch.Success;
        }

        public virtual string Group(int group)
        {
            if (mMatch == null || !mMatch.Success)
            {
                throw new SpcfIllegalStateException("No match available");
            }
            return mMatch.Groups[group].Value;
        }
    }
}

namespace Intuit.Spc.Foundations.Portability.Reflect
{
    /// <summary>
    /// Marks that a type carries a given attribute.
    /// </summary>
    public class SpcfAnnotation
    {
    }

    /// <summary>
    /// A portable view of a type.
    /// </summary>
    public class SpcfClass
    {
        private readonly Type mType;

        private SpcfClass(Type type)
        {
            mType = type;
        }

        public static SpcfClass CreateInstance(Type type)
        {
            return new SpcfClass(type);
        }

        public virtual string SimpleName
        {
            get { return mType.Name; }
        }

        public virtual string PackageName
        {
            get { return mType.Namespace; }
        }

        public virtual SpcfClass[] Interfaces
        {
            get { return mType.GetInterfaces().Select(CreateInstance).ToArray(); }
        }

        /// <summary>
        /// The attribute of that type the class carries, or null.
        /// </summary>
        public virtual SpcfAnnotation GetAnnotation(Type attributeType)
        {
            Attribute attribute = Attribute.GetCustomAttribute(mType, attributeType);
            return attribute == null ? null : new SpcfAnnotation();
        }

        public static string GetTypeAssemblyQualifiedName(Type type)
        {
            return type.AssemblyQualifiedName ?? "";
        }

        /// <summary>
        /// "className, assemblyName", or the class name alone where no assembly is given.
        /// </summary>
        public static string PortableRepresentation(string className, string assemblyName)
        {
            if (string.IsNullOrWhiteSpace(assemblyName))
            {
                return className;
            }
            return className + ", " + assemblyName.Trim();
        }

        public static Type GetType(string name)
        {
            return Type.GetType(name, true);
        }

        public static object CreateInstanceFromType(Type type)
        {
            return Activator.CreateInstance(type);
        }

        public static object CreateInstanceFromType(Type type, object[] args, Type[] argTypes)
        {
            ConstructorInfo constructor = type.GetConstructor(argTypes);
            if (constructor == null)
            {
                throw new MissingMethodException(type.FullName, ".ctor");
            }
            return constructor.Invoke(args);
        }
    }
}

namespace Intuit.Spc.Foundations.Portability.Resources
{
    public class SpcfMissingResourceException : Exception
    {
        public SpcfMissingResourceException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Strings of a resource bundle compiled into an assembly.
    /// </summary>
    public class SpcfResourceManager
    {
        private readonly ResourceManager mResources;

        private SpcfResourceManager(ResourceManager resources)
        {
            mResources = resources;
        }

        public static SpcfResourceManager CreateInstance(string baseName, string assemblyName)
        {
            try
            {
                return new SpcfResourceManager(new ResourceManager(baseName, Assembly.Load(assemblyName)));
            }
            catch (Exception e) when (e is System.IO.IOException || e is ArgumentException)
            {
                throw new SpcfMissingResourceException("No assembly " + assemblyName + " for resources " + baseName, e);
            }
        }

        /// <summary>
        /// The string under that id, or null for an id the bundle does not hold.
        /// </summary>
        public virtual string GetString(string id)
        {
            if (id == null)
            {
                return null;
            }
            try
            {
                return mResources.GetString(id, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException e)
            {
                throw new SpcfMissingResourceException("No resources " + mResources.BaseName, e);
            }
        }
    }
}
