/*
 * Declares lookups that map an orchestration name, or an entity type and action (plus a property
 * name for property lookups), to a list of SpcfMoDelegate entries, with yes/no checks for the
 * property and CRUD cases.
 */
using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration.MetaData
{
    public interface ISpcfMOMetaDataCache
    {
        SpcfList<SpcfMoDelegate> LookupOperationOrchestration(System.String orchestrationName);


        SpcfList<SpcfMoDelegate> LookupPropertyOrchestration(System.String propertyName, 
                                                             System.String entityType, 
                                                             System.String actionType);


        SpcfList<SpcfMoDelegate> LookupCrudOrchestration(System.String entityType, 
                                                         System.String actionType);


        /// <summary>
        /// The property name comes first here, unlike
        /// ISpcfMicroOrchestration.HasPropertyMicroOrchestration, which takes the entity type
        /// first.
        /// </summary>
        bool HasPropertyOrchestration(System.String propertyName, 
                                      System.String entityType, 
                                      System.String actionType);


        bool HasCrudOrchestration(System.String entityType, 
                                  System.String actionType);
    }
}
