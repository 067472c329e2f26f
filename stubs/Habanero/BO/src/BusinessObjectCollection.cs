// Stand-in for the Habanero framework's BusinessObjectCollection<T> (Habanero.BO), written from UseCaseManager's calls alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Habanero.Base;
using Habanero.BO.ClassDefinition;

namespace Habanero.BO
{
    /// <summary>
    /// A list of business objects. When it belongs to a multiple relationship, Add and Remove set and
    /// clear the child's foreign key, and the owner's Save saves its new, changed and removed children.
    /// A child removed before it was ever saved is dropped.
    /// </summary>
    public class BusinessObjectCollection<T> : List<T>, IBusinessObjectCollection, ICollectionChanged
        where T : BusinessObject, new()
    {
        private readonly BusinessObject _owner;
        private readonly IRelationshipDef _relationshipDef;
        private readonly List<T> _removed = new List<T>();

        public BusinessObjectCollection()
        {
        }

        internal BusinessObjectCollection(BusinessObject owner, IRelationshipDef relationshipDef)
        {
            _owner = owner;
            _relationshipDef = relationshipDef;
        }

        public event EventHandler<BOEventArgs<T>> BusinessObjectAdded;
        public event EventHandler<BOEventArgs<T>> BusinessObjectRemoved;
        private event EventHandler Changed;

        event EventHandler ICollectionChanged.Changed
        {
            add { Changed += value; }
            remove { Changed -= value; }
        }

        ClassDef IBusinessObjectCollection.ClassDef
        {
            get { return ClassDef.Get<T>(); }
        }

        private object OwnerKey
        {
            get { return _owner.GetPropertyValue(_relationshipDef.OwnerPropertyName); }
        }

        public new void Add(T bo)
        {
            if (_relationshipDef != null)
            {
                bo.SetPropertyValue(_relationshipDef.RelatedPropertyName, OwnerKey);
                _removed.Remove(bo);
                if (Contains(bo)) return;
            }
            base.Add(bo);
            if (BusinessObjectAdded != null) BusinessObjectAdded(this, new BOEventArgs<T>(bo));
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        public void Add(BusinessObjectCollection<T> items)
        {
            foreach (T bo in items.ToList())
            {
                Add(bo);
            }
        }

        public new bool Remove(T bo)
        {
            if (!base.Remove(bo)) return false;
            if (_relationshipDef != null)
            {
                bo.SetPropertyValue(_relationshipDef.RelatedPropertyName, null);
                if (!bo.InternalStatus.IsNew) _removed.Add(bo);
            }
            if (BusinessObjectRemoved != null) BusinessObjectRemoved(this, new BOEventArgs<T>(bo));
            if (Changed != null) Changed(this, EventArgs.Empty);
            return true;
        }

        int IList.Add(object value)
        {
            Add((T)value);
            return IndexOf((T)value);
        }

        void IList.Remove(object value)
        {
            Remove((T)value);
        }

        public void LoadAll()
        {
            Load((Criteria)null, "");
        }

        public void Load(string criteria, string orderBy)
        {
            Load(Broker.ParseCriteria(criteria), orderBy);
        }

        public void Load(Criteria criteria, string orderBy)
        {
            Clear();
            AddRange(Broker.Query<T>(criteria, orderBy));
        }

        public void Sort(string propertyName, bool isBoProperty, bool isAscending)
        {
            Func<T, object> value = bo => isBoProperty ? bo.GetPropertyValue(propertyName)
                : typeof(T).GetProperty(propertyName).GetValue(bo, null);
            List<T> sorted = (isAscending ? this.OrderBy(value, Comparer<object>.Default) : this.OrderByDescending(value, Comparer<object>.Default)).ToList();
            Clear();
            AddRange(sorted);
        }

        public BusinessObjectCollection<T> Clone()
        {
            BusinessObjectCollection<T> clone = new BusinessObjectCollection<T>();
            clone.AddRange(this);
            return clone;
        }

        public void SaveAll()
        {
            foreach (T bo in this.Concat(_removed).ToList())
            {
                bo.Save();
            }
            _removed.Clear();
        }

        public T CreateBusinessObject()
        {
            T bo = new T();
            Add(bo);
            return bo;
        }

        IBusinessObject IBusinessObjectCollection.CreateBusinessObject()
        {
            return CreateBusinessObject();
        }

        /// <summary>
        /// Brings a relationship collection up to date: keeps the members whose foreign key still points
        /// at the owner and appends stored objects that now do, raising the events that Remove and Add
        /// raise for each member it lets go and each it takes in.
        /// </summary>
        internal void Refresh()
        {
            object key = OwnerKey;
            string related = _relationshipDef.RelatedPropertyName;
            List<T> current = this.Where(bo => key != null && !bo.InternalStatus.IsRemovedFromStore && Equals(bo.GetPropertyValue(related), key)).ToList();
            if (key != null)
            {
                current.AddRange(Broker.Find(ClassDef.Get<T>(), related, key).Cast<T>().Where(bo => !current.Contains(bo)));
            }
            _removed.RemoveAll(current.Contains);
            if (current.Count == Count && current.SequenceEqual(this)) return;
            List<T> letGo = this.Where(bo => !current.Contains(bo)).ToList();
            List<T> takenIn = current.Where(bo => !Contains(bo)).ToList();
            Clear();
            AddRange(current);
            foreach (T bo in letGo)
            {
                if (BusinessObjectRemoved != null) BusinessObjectRemoved(this, new BOEventArgs<T>(bo));
            }
            foreach (T bo in takenIn)
            {
                if (BusinessObjectAdded != null) BusinessObjectAdded(this, new BOEventArgs<T>(bo));
            }
        }
    }
}
