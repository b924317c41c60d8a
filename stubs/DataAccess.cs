// Stand-in for outside code: the framework's entity layer, entity service and repository, reduced to
// what src/ calls and what an application does to make entities and read back the delegates.
using System;
using System.Collections.Generic;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection;

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Util.Collection
{
    public interface ISpcfDataList<T>
    {
    }

    public interface ISpcfUnmodifiableDataList<T> : ISpcfDataList<T>
    {
        ISpcfIterator<T> Iterator { get; }
    }

    internal class SpcfUnmodifiableDataList<T> : SpcfList<T>, ISpcfUnmodifiableDataList<T>
    {
    }
}

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.Entity
{
    public abstract class SpcfAbstractEntityType
    {
        private readonly string mTypeString;
        private readonly SpcfAbstractEntityType mBaseType;

        protected SpcfAbstractEntityType(string typeString, SpcfAbstractEntityType baseType)
        {
            mTypeString = typeString;
            mBaseType = baseType;
        }

        public virtual string TypeString
        {
            get { return mTypeString; }
        }

        /// <summary>
        /// The types from the root down to this one, root first.
        /// </summary>
        public virtual ISpcfDataList<SpcfAbstractEntityType> InheritancePath
        {
            get
            {
                List<SpcfAbstractEntityType> path = new List<SpcfAbstractEntityType>();
                for (SpcfAbstractEntityType type = this; type != null; type = type.mBaseType)
                {
                    path.Insert(0, type);
                }
                SpcfUnmodifiableDataList<SpcfAbstractEntityType> lineage = new SpcfUnmodifiableDataList<SpcfAbstractEntityType>();
                foreach (SpcfAbstractEntityType type in path)
                {
                    lineage.Add(type);
                }
                return lineage;
            }
        }
    }

    public class SpcfEntityType : SpcfAbstractEntityType
    {
        public SpcfEntityType(string typeString) : base(typeString, null)
        {
        }

        public SpcfEntityType(string typeString, SpcfEntityType baseType) : base(typeString, baseType)
        {
        }
    }

    public class SpcfEntity
    {
        private readonly SpcfEntityInfo mEntityInfo;

        public SpcfEntity(SpcfEntityType type)
        {
            mEntityInfo = new SpcfEntityInfo(type);
        }

        public virtual SpcfEntityInfo EntityInfo
        {
            get { return mEntityInfo; }
        }
    }

    /// <summary>
    /// An entity's type information; the entity layer's property-logic delegate is held here for all entities.
    /// </summary>
    public class SpcfEntityInfo
    {
        private static ISpcfPropertyLogicDelegate sPropertyLogicDelegate;
        private readonly SpcfEntityType mDefinition;

        public SpcfEntityInfo(SpcfEntityType definition)
        {
            mDefinition = definition;
        }

        public virtual SpcfEntityType Definition
        {
            get { return mDefinition; }
        }

        public virtual SpcfAbstractEntityType InstanceDefinition
        {
            get { return mDefinition; }
        }

        public static bool IsPropertyLogicDelegateSet()
        {
            return sPropertyLogicDelegate != null;
        }

        public static ISpcfPropertyLogicDelegate PropertyLogicDelegate
        {
            get { return sPropertyLogicDelegate; }
            internal set { sPropertyLogicDelegate = value; }
        }
    }

    public static class EntityHelper
    {
        public static void InitializePropertyLogicDelegate(ISpcfPropertyLogicDelegate propertyLogicDelegate)
        {
            SpcfEntityInfo.PropertyLogicDelegate = propertyLogicDelegate;
        }
    }

    public class SpcfPropertyDefinitionInfo
    {
        private readonly string mDisplayName;

        public SpcfPropertyDefinitionInfo(string displayName)
        {
            mDisplayName = displayName;
        }

        public virtual string SafeDisplayName
        {
            get { return mDisplayName ?? ""; }
        }
    }

    public class SpcfAbstractPropertyDefinition
    {
        private readonly string mName;
        private readonly SpcfPropertyDefinitionInfo mEntityInfo;

        public SpcfAbstractPropertyDefinition(string name)
        {
            mName = name;
            mEntityInfo = new SpcfPropertyDefinitionInfo(name);
        }

        public virtual string Name
        {
            get { return mName; }
        }

        public virtual SpcfPropertyDefinitionInfo EntityInfo
        {
            get { return mEntityInfo; }
        }
    }

    public static class SpcfEntityEnumerations
    {
        public enum SpcfPropertyAccess
        {
            SPCF_PROPERTY_GET,
            SPCF_PROPERTY_SET
        }

        /// <summary>
        /// What the entity layer does after the delegate: apply the value (COMMIT), go on with an
        /// outer change (CONTINUE), or nothing, as the delegate handled it (HANDLED).
        /// </summary>
        public enum SpcfPropertyProcessing
        {
            SPCF_PROPERTY_COMMIT,
            SPCF_PROPERTY_CONTINUE,
            SPCF_PROPERTY_HANDLED
        }
    }

    /// <summary>
    /// Called by the entity layer when a property with property logic is set, read or calculated.
    /// </summary>
    public interface ISpcfPropertyLogicDelegate
    {
        SpcfEntityEnumerations.SpcfPropertyProcessing Execute(SpcfEntity owningEntity,
            SpcfEntityEnumerations.SpcfPropertyAccess propertyAccess,
            SpcfAbstractPropertyDefinition abstractPropertyDefinition,
            object propertyValue);

        object GetCalculatedValue(SpcfEntity owningEntity, SpcfAbstractPropertyDefinition abstractPropertyDefinition);
    }

    public static class SpcfEntityNamesAndTypes
    {
        /// <summary>
        /// The type of that name, looked up first as an assembly-qualified name, then by full name in
        /// the loaded assemblies; null where not found and not throwing.
        /// </summary>
        public static Type GetTypeFromTypeString(string typeString, bool throwOnError)
        {
            Type type = Type.GetType(typeString, false);
            if (type == null)
            {
                foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = assembly.GetType(typeString, false);
                    if (type != null)
                    {
                        break;
                    }
                }
            }
            if (type == null && throwOnError)
            {
                throw new TypeLoadException("Type " + typeString + " not found");
            }
            return type;
        }
    }
}

namespace Intuit.Spc.Foundations.Subsystem.DataAccess.EntityServices
{
    using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;

    public interface ISpcfEntityService
    {
        SpcfEntity Create(SpcfEntity entity);

        SpcfEntity Update(SpcfEntity entity);

        void Delete(SpcfEntity entity);
    }

    /// <summary>
    /// Keeps the entities it is given in memory.
    /// </summary>
    public class SpcfInMemoryEntityService : ISpcfEntityService
    {
        private readonly List<SpcfEntity> mEntities = new List<SpcfEntity>();

        public virtual SpcfEntity Create(SpcfEntity entity)
        {
            lock (mEntities)
            {
                mEntities.Add(entity);
                return entity;
            }
        }

        public virtual SpcfEntity Update(SpcfEntity entity)
        {
            lock (mEntities)
            {
                if (!mEntities.Contains(entity))
                {
                    throw new InvalidOperationException("Entity to update is not held");
                }
                return entity;
            }
        }

        public virtual void Delete(SpcfEntity entity)
        {
            lock (mEntities)
            {
                if (!mEntities.Remove(entity))
                {
                    throw new InvalidOperationException("Entity to delete is not held");
                }
            }
        }

        public virtual bool Holds(SpcfEntity entity)
        {
            lock (mEntities)
            {
                return mEntities.Contains(entity);
            }
        }
    }
}

namespace Intuit.Spc.Foundations.Subsystem.Repository
{
    using Intuit.Spc.Foundations.Subsystem.DataAccess.Entity;

    /// <summary>
    /// Called by the repository to create, update and delete entities.
    /// </summary>
    public interface ISpcfCrudDelegate
    {
        SpcfEntity[] Create(SpcfEntity[] entities);

        SpcfEntity[] Update(SpcfEntity[] entities);

        void Delete(SpcfEntity[] entities);
    }

    public static class SpcfRepository
    {
        private static ISpcfCrudDelegate sCrudDelegate;

        public static bool IsCrudDelegateSet()
        {
            return sCrudDelegate != null;
        }

        public static void InitializeCrudDelegate(ISpcfCrudDelegate crudDelegate)
        {
            sCrudDelegate = crudDelegate;
        }

        public static ISpcfCrudDelegate CrudDelegate
        {
            get { return sCrudDelegate; }
        }
    }
}
