// Stand-in for the Habanero framework's business object (Habanero.BO), written from UseCaseManager's calls alone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Habanero.Base;
using Habanero.Base.Exceptions;
using Habanero.BO.ClassDefinition;

namespace Habanero.BO
{
    public interface IBOStatus
    {
        bool IsNew { get; }
        bool IsDirty { get; }
        bool IsDeleted { get; }
    }

    /// <summary>One property value of a business object, with the value last saved.</summary>
    public class BOProp : IBOProp
    {
        internal BOProp(PropDef propDef)
        {
            PropDef = propDef;
        }

        internal PropDef PropDef { get; private set; }
        internal object PersistedValue { get; set; }
        public object Value { get; internal set; }

        public Type PropertyType
        {
            get { return PropDef.PropertyType; }
        }

        public bool IsDirty
        {
            get { return !Equals(Value, PersistedValue); }
        }

        public string PropertyValueString
        {
            get { return Value == null ? "" : Value.ToString(); }
        }
    }

    public class BOPropCol
    {
        private readonly Dictionary<string, BOProp> _props = new Dictionary<string, BOProp>(StringComparer.OrdinalIgnoreCase);

        internal BOPropCol(ClassDef classDef)
        {
            foreach (PropDef propDef in classDef.PropDefColIncludingInheritance)
            {
                _props[propDef.PropertyName] = new BOProp(propDef);
            }
        }

        public IBOProp this[string propName]
        {
            get { return Get(propName); }
        }

        internal BOProp Get(string propName)
        {
            BOProp prop;
            if (!_props.TryGetValue(propName, out prop))
            {
                throw new HabaneroDeveloperException("The property '" + propName + "' does not exist.", "");
            }
            return prop;
        }

        internal IEnumerable<BOProp> All
        {
            get { return _props.Values; }
        }
    }

    internal class BOStatus : IBOStatus
    {
        private readonly BusinessObject _bo;

        internal BOStatus(BusinessObject bo)
        {
            _bo = bo;
            IsNew = true;
        }

        public bool IsNew { get; internal set; }
        public bool IsDeleted { get; internal set; }
        internal bool IsRemovedFromStore { get; set; }

        public bool IsDirty
        {
            get { return (IsDeleted && !IsRemovedFromStore) || _bo.Props.All.Any(p => p.IsDirty); }
        }
    }

    internal class PrimaryKey : IPrimaryKey
    {
        internal PrimaryKey(Guid? value)
        {
            Value = value;
        }

        internal Guid? Value { get; private set; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>
    /// A business object: a property bag defined by its ClassDef, with dirty tracking, validation,
    /// saving (cascading to loaded child collections) and deletion through the current data accessor.
    /// </summary>
    public class BusinessObject : IBusinessObject
    {
        private readonly ClassDef _classDef;
        private readonly BOPropCol _props;
        private readonly BOStatus _status;
        private readonly RelationshipCol _relationships;

        /// <summary>Raised after any object is saved, so grids can show values computed from it.</summary>
        internal static event EventHandler Saved;

        public BusinessObject() : this((ClassDef)null)
        {
        }

        protected BusinessObject(ClassDef def)
        {
            _classDef = def ?? ClassDef.ClassDefs.GetByType(GetType());
            _props = new BOPropCol(_classDef);
            _status = new BOStatus(this);
            _relationships = new RelationshipCol(this);
            BOProp key = _props.Get(_classDef.PrimaryKeyPropertyName);
            key.Value = key.PersistedValue = Guid.NewGuid();
        }

        /// <summary>
        /// This stub ignores the serialized data and builds a fresh object with a new key, while
        /// Habanero restores the property values from it.
        /// </summary>
        protected BusinessObject(SerializationInfo info, StreamingContext context) : this((ClassDef)null)
        {
        }

        [XmlIgnore]
        public ClassDef ClassDef
        {
            get { return _classDef; }
        }

        [XmlIgnore]
        public BOPropCol Props
        {
            get { return _props; }
        }

        [XmlIgnore]
        public IBOStatus Status
        {
            get { return _status; }
        }

        [XmlIgnore]
        public RelationshipCol Relationships
        {
            get { return _relationships; }
        }

        [XmlIgnore]
        public IPrimaryKey ID
        {
            get { return new PrimaryKey(KeyValue); }
        }

        internal Guid? KeyValue
        {
            get { return (Guid?)_props.Get(_classDef.PrimaryKeyPropertyName).Value; }
        }

        internal BOStatus InternalStatus
        {
            get { return _status; }
        }

        public object GetPropertyValue(string propName)
        {
            return _props.Get(propName).Value;
        }

        public void SetPropertyValue(string propName, object value)
        {
            BOProp prop = _props.Get(propName);
            value = Criteria.ConvertTo(value, prop.PropertyType);
            if (Equals(prop.Value, value)) return;
            PropReadWriteRule rule = prop.PropDef.ReadWriteRule;
            if (rule == PropReadWriteRule.ReadOnly || (rule == PropReadWriteRule.WriteNew && !_status.IsNew)
                || (rule == PropReadWriteRule.WriteOnce && !_status.IsNew && prop.PersistedValue != null))
            {
                throw new UserException("The property '" + prop.PropDef.DisplayName + "' is " + rule + " and cannot be changed now.");
            }
            prop.Value = value;
        }

        /// <summary>Reads a property, following single relationships for dotted paths such as "Release.ProjectID".</summary>
        internal object GetPropertyValueByPath(string path)
        {
            int dot = path.IndexOf('.');
            if (dot < 0) return GetPropertyValue(path);
            BusinessObject related = (BusinessObject)_relationships.GetRelatedObject(path.Substring(0, dot));
            return related == null ? null : related.GetPropertyValueByPath(path.Substring(dot + 1));
        }

        public void MarkForDelete()
        {
            _status.IsDeleted = true;
        }

        internal void CancelEdits()
        {
            foreach (BOProp prop in _props.All)
            {
                prop.Value = prop.PersistedValue;
            }
            if (!_status.IsRemovedFromStore) _status.IsDeleted = false;
        }

        public void Save()
        {
            DataStoreInMemory store = BORegistry.Store;
            if (_status.IsDeleted)
            {
                if (_status.IsRemovedFromStore) return;
                _relationships.PrepareForDelete(store);
                store.Delete(_classDef.ClassName, KeyValue);
                BusinessObjectManager.Instance.Remove(this);
                _status.IsRemovedFromStore = true;
                return;
            }
            if (NeedsSaving)
            {
                string[] missing = _props.All.Where(p => p.PropDef.Compulsory && p.Value == null)
                    .Select(p => "'" + p.PropDef.DisplayName + "' is a compulsory field and has no value.").ToArray();
                if (missing.Length > 0)
                {
                    throw new BusObjectInAnInvalidStateException(string.Join(Environment.NewLine, missing));
                }
                store.Write(_classDef.ClassName, KeyValue.Value, _props.All.ToDictionary(p => p.PropDef.PropertyName, p => p.Value));
                foreach (BOProp prop in _props.All)
                {
                    prop.PersistedValue = prop.Value;
                }
                _status.IsNew = false;
                BusinessObjectManager.Instance.Add(this);
            }
            _relationships.SaveChildren();
            if (Saved != null) Saved(this, EventArgs.Empty);
        }

        /// <summary>Fills a freshly constructed instance with values read from the store.</summary>
        internal void LoadFrom(IDictionary<string, object> row)
        {
            foreach (BOProp prop in _props.All)
            {
                object value;
                row.TryGetValue(prop.PropDef.PropertyName, out value);
                prop.Value = prop.PersistedValue = value;
            }
            _status.IsNew = false;
        }

        internal bool NeedsSaving
        {
            get { return _status.IsNew || _status.IsDirty; }
        }

        public override bool Equals(object obj)
        {
            BusinessObject other = obj as BusinessObject;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return other._classDef.ClassName == _classDef.ClassName && KeyValue != null && KeyValue == other.KeyValue;
        }

        public override int GetHashCode()
        {
            return KeyValue.GetHashCode();
        }
    }

    public class BOEventArgs<T> : EventArgs
    {
        internal BOEventArgs(T bo)
        {
            BusinessObject = bo;
        }

        public T BusinessObject { get; private set; }
    }
}
