using System;
using System.IO;
using System.Xml.Linq;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Primary.Logging;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData
{
    /// <summary>
    /// The registered micro-orchestrations, read from MicroOrchestrations.xml in the application's
    /// base directory. The registrations are held once for the process, so every instance of this
    /// class answers from the same ones; each lookup hands out new delegates, in file order.
    /// </summary>
    public class SpcfMoMetaDataCache : ISpcfMOMetaDataCache
    {
        private const string REGISTRATION_FILE_NAME = "MicroOrchestrations.xml";

        private static readonly object sMutex = new object();
        // registrations by key, each a list of delegates in file order
        private static SpcfMap<string, SpcfArrayList<SpcfMoDelegate>> sRegistrations =
            SpcfFactory.Instance.CreateHashMap<string, SpcfArrayList<SpcfMoDelegate>>();

        private SpcfLogger mLogger;

        public SpcfMoMetaDataCache()
        {
            mLogger = SpcfLogManager.GetLogger(typeof(SpcfMoMetaDataCache));
        }

        /// <summary>
        /// Replaces the registrations held with those of the registration file. Each element
        /// MicroOrchestration is keyed by Name for Operation "operation" (the default), by Property,
        /// EntityType and Action for "property", and by EntityType and Action for "crud".
        /// </summary>
        public virtual void InitializeCache()
        {
            string path = Path.Combine(AppContext.BaseDirectory, REGISTRATION_FILE_NAME);
            XDocument document = XDocument.Load(path);
            SpcfMap<string, SpcfArrayList<SpcfMoDelegate>> registrations =
                SpcfFactory.Instance.CreateHashMap<string, SpcfArrayList<SpcfMoDelegate>>();
            int count = 0;

            foreach (XElement registration in document.Root.Elements("MicroOrchestration"))
            {
                string operation = (string)registration.Attribute("Operation") ?? "operation";
                string entityType = (string)registration.Attribute("EntityType");
                string action = (string)registration.Attribute("Action");
                string key;
                if ("property".Equals(operation))
                {
                    key = PropertyKey((string)registration.Attribute("Property"), entityType, action);
                }
                else if ("crud".Equals(operation))
                {
                    key = CrudKey(entityType, action);
                }
                else
                {
                    key = OperationKey((string)registration.Attribute("Name"));
                }

                SpcfArrayList<SpcfMoDelegate> delegates = registrations.GetItem(key);
                if (delegates == null)
                {
                    delegates = SpcfFactory.Instance.CreateArrayList<SpcfMoDelegate>();
                    registrations.Add(key, delegates);
                }
                delegates.Add(new SpcfMoDelegate((string)registration.Attribute("Name"),
                                                 (string)registration.Attribute("DefinedAt"),
                                                 (string)registration.Attribute("Extending"),
                                                 "true".Equals((string)registration.Attribute("Transactionable"))));
                count++;
            }

            lock (sMutex)
            {
                sRegistrations = registrations;
            }
            mLogger.Info(count + " Micro-Orchestration registrations read from " + path);
        }

        public virtual void ResetCache()
        {
            lock (sMutex)
            {
                sRegistrations = SpcfFactory.Instance.CreateHashMap<string, SpcfArrayList<SpcfMoDelegate>>();
            }
        }

        public virtual SpcfList<SpcfMoDelegate> LookupOperationOrchestration(string orchestrationName)
        {
            return Lookup(OperationKey(orchestrationName));
        }

        public virtual SpcfList<SpcfMoDelegate> LookupPropertyOrchestration(string propertyName, string entityType, string actionType)
        {
            return Lookup(PropertyKey(propertyName, entityType, actionType));
        }

        public virtual SpcfList<SpcfMoDelegate> LookupCrudOrchestration(string entityType, string actionType)
        {
            return Lookup(CrudKey(entityType, actionType));
        }

        public virtual bool HasPropertyOrchestration(string propertyName, string entityType, string actionType)
        {
            return Registered(PropertyKey(propertyName, entityType, actionType)) != null;
        }

        public virtual bool HasCrudOrchestration(string entityType, string actionType)
        {
            return Registered(CrudKey(entityType, actionType)) != null;
        }

        /// <summary>
        /// The registrations held under the key, or null where there are none.
        /// </summary>
        private SpcfArrayList<SpcfMoDelegate> Registered(string key)
        {
            lock (sMutex)
            {
                return sRegistrations.GetItem(key);
            }
        }

        /// <summary>
        /// New delegates for the registrations under the key; an empty list where there are none.
        /// </summary>
        private SpcfArrayList<SpcfMoDelegate> Lookup(string key)
        {
            SpcfArrayList<SpcfMoDelegate> registered = Registered(key);
            SpcfArrayList<SpcfMoDelegate> result = SpcfFactory.Instance.CreateArrayList<SpcfMoDelegate>();
            if (registered != null)
            {
                foreach (SpcfMoDelegate registration in registered)
                {
                    result.Add(new SpcfMoDelegate(registration.MicroOrchestrationName, registration.DefinedAt,
                                                  registration.Extending, registration.IsTransactionable()));
                }
            }
            return result;
        }

        private static string OperationKey(string orchestrationName)
        {
            return "operation|" + orchestrationName;
        }

        private static string PropertyKey(string propertyName, string entityType, string actionType)
        {
            return "property|" + propertyName + "|" + entityType + "|" + actionType;
        }

        private static string CrudKey(string entityType, string actionType)
        {
            return "crud|" + entityType + "|" + actionType;
        }
    }
}
