using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData
{
    /// <summary>
    /// Finds the registered micro-orchestrations a command names.
    /// </summary>
    public class SpcfMoMetaData
    {
        private SpcfMoMetaDataCache mMetaDataCache;

        public SpcfMoMetaData()
        {
            mMetaDataCache = new SpcfMoMetaDataCache();
        }

        /// <summary>
        /// Looks up by the command's operation: "property" by property, entity type and action,
        /// "crud" by entity type and action, anything else by orchestration name. Null where nothing
        /// is registered.
        /// </summary>
        public virtual SpcfMoDelegate[] LookupMicroOrchestration(ISpcfMicroOrchestrationCommand command)
        {
            SpcfList<SpcfMoDelegate> delegates;
            if ("property".Equals(command.Operation))
            {
                delegates = mMetaDataCache.LookupPropertyOrchestration(command.PropertyName, command.EntityTypeString, command.Action);
            }
            else if ("crud".Equals(command.Operation))
            {
                delegates = mMetaDataCache.LookupCrudOrchestration(command.EntityTypeString, command.Action);
            }
            else
            {
                delegates = mMetaDataCache.LookupOperationOrchestration(command.MicroOrchestrationName);
            }

            List<SpcfMoDelegate> found = new List<SpcfMoDelegate>(delegates);
            if (found.Count == 0)
            {
                return null;
            }
            return found.ToArray();
        }
    }
}
