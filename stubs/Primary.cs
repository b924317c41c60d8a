// Stand-in for outside code: the framework's logging, configuration and exception handling,
// reduced to what src/ calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace Intuit.Spc.Foundations.Primary.ExceptionHandling
{
    public class SpcfIllegalStateException : InvalidOperationException
    {
        public SpcfIllegalStateException(string message) : base(message)
        {
        }
    }
}

namespace Intuit.Spc.Foundations.Primary.Logging
{
    public static class SpcfLogManager
    {
        public static SpcfLogger GetLogger(Type type)
        {
            return new SpcfLogger(type.Name);
        }
    }

    /// <summary>
    /// Writes info and error lines to standard error; trace and debug are off.
    /// </summary>
    public class SpcfLogger
    {
        private readonly string mCategory;

        public SpcfLogger(string category)
        {
            mCategory = category;
        }

        public virtual bool IsTraceEnabled()
        {
            return false;
        }

        public virtual bool IsDebugEnabled()
        {
            return false;
        }

        public virtual void Trace(string message)
        {
            if (IsTraceEnabled())
            {
                Write("TRACE", message);
            }
        }

        public virtual void Debug(string message)
        {
            if (IsDebugEnabled())
            {
                Write("DEBUG", message);
            }
        }

        public virtual void Info(string message)
        {
            Write("INFO", message);
        }

        public virtual void Error(string message)
        {
            Write("ERROR", message);
        }

        public virtual void Error(Exception exception)
        {
            Write("ERROR", exception.ToString());
        }

        private void Write(string level, string message)
        {
            Console.Error.WriteLine(level + " " + mCategory + ": " + message);
        }
    }
}

namespace Intuit.Spc.Foundations.Primary.Config
{
    public class SpcfConfigEntryMissingException : Exception
    {
        public SpcfConfigEntryMissingException(string message) : base(message)
        {
        }
    }

    public interface ISpcfConfiguration
    {
        bool GetBoolean(string key);
    }

    /// <summary>
    /// Configurations are read from "name.properties" in the application's base directory.
    /// </summary>
    public class SpcfConfigurationManager
    {
        private static readonly SpcfConfigurationManager sInstance = new SpcfConfigurationManager();

        public static SpcfConfigurationManager Instance
        {
            get { return sInstance; }
        }

        public virtual ISpcfConfiguration GetConfiguration(string name)
        {
            return new SpcfPropertiesConfiguration(Path.Combine(AppContext.BaseDirectory, name + ".properties"));
        }
    }

    /// <summary>
    /// key=value lines; lines starting with # are comments.
    /// </summary>
    internal class SpcfPropertiesConfiguration : ISpcfConfiguration
    {
        private readonly string mPath;
        private readonly Dictionary<string, string> mEntries = new Dictionary<string, string>();

        internal SpcfPropertiesConfiguration(string path)
        {
            mPath = path;
            foreach (string line in File.ReadAllLines(path))
            {
                string entry = line.Trim();
                int separator = entry.IndexOf('=');
                if (entry.StartsWith("#") || separator < 0)
                {
                    continue;
                }
                mEntries[entry.Substring(0, separator).Trim()] = entry.Substring(separator + 1).Trim();
            }
        }

        public bool GetBoolean(string key)
        {
            string value;
            if (!mEntries.TryGetValue(key, out value))
            {
                throw new SpcfConfigEntryMissingException("No entry " + key + " in " + mPath);
            }
            return bool.Parse(value);
        }
    }
}
