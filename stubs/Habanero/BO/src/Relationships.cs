// Stand-in for the Habanero framework's relationships (Habanero.BO), written from UseCaseManager's calls alone.
using System;
using System.Collections.Generic;
using System.Linq;
using Habanero.Base;
using Habanero.BO.ClassDefinition;

namespace Habanero.BO
{
    /// <summary>The relationships of one business object; keeps one collection per multiple relationship.</summary>
    public class RelationshipCol
    {
        private readonly BusinessObject _owner;
        private readonly Dictionary<string, IBusinessObjectCollection> _collections = new Dictionary<string, IBusinessObjectCollection>();

        internal RelationshipCol(BusinessObject owner)
        {
            _owner = owner;
        }

        private IRelationshipDef GetDef(string relationshipName)
        {
            IRelationshipDef def = _owner.ClassDef.RelationshipDefCol[relationshipName];
            if (def == null)
            {
                throw new Habanero.Base.Exceptions.HabaneroDeveloperException(
                    "The relationship '" + relationshipName + "' does not exist on " + _owner.ClassDef.ClassName + ".", "");
            }
            return def;
        }

        public IBusinessObject GetRelatedObject(string relationshipName)
        {
            IRelationshipDef def = GetDef(relationshipName);
            object key = _owner.GetPropertyValue(def.OwnerPropertyName);
            if (key == null) return null;
            return Broker.Find(ClassDef.ClassDefs[def.RelatedObjectClassName], def.RelatedPropertyName, key).FirstOrDefault();
        }

        public void SetRelatedObject(string relationshipName, IBusinessObject bo)
        {
            IRelationshipDef def = GetDef(relationshipName);
            _owner.SetPropertyValue(def.OwnerPropertyName, bo == null ? null : ((BusinessObject)bo).GetPropertyValue(def.RelatedPropertyName));
        }

        public BusinessObjectCollection<T> GetRelatedCollection<T>(string relationshipName) where T : BusinessObject, new()
        {
            IBusinessObjectCollection collection;
            if (!_collections.TryGetValue(relationshipName, out collection))
            {
                collection = new BusinessObjectCollection<T>(_owner, GetDef(relationshipName));
                _collections.Add(relationshipName, collection);
            }
            BusinessObjectCollection<T> related = (BusinessObjectCollection<T>)collection;
            related.Refresh();
            return related;
        }

        internal void SaveChildren()
        {
            foreach (IBusinessObjectCollection collection in _collections.Values.ToList())
            {
                collection.SaveAll();
            }
        }

        /// <summary>Applies the delete rules of the multiple relationships, counting children in the store.</summary>
        internal void PrepareForDelete(DataStoreInMemory store)
        {
            foreach (IRelationshipDef def in _owner.ClassDef.RelationshipDefCol.Where(r => r.IsMultiple))
            {
                object key = _owner.GetPropertyValue(def.OwnerPropertyName);
                List<BusinessObject> children = key == null ? new List<BusinessObject>()
                    : Broker.Find(ClassDef.ClassDefs[def.RelatedObjectClassName], def.RelatedPropertyName, key).ToList();
                if (children.Count == 0) continue;
                // Only Prevent stops the delete here; every other action falls through to the loop
                // below, which clears each child's foreign key and saves the child, so children
                // are never deleted, unlike Habanero, where DeleteRelated deletes them.
                if (def.DeleteParentAction == DeleteParentAction.Prevent)
                {
                    throw new BusinessObjectReferentialIntegrityException("There are " + children.Count + " objects related through the '"
                        + def.RelationshipName + "' relationship that need to be deleted first.");
                }
                foreach (BusinessObject child in children)
                {
                    child.SetPropertyValue(def.RelatedPropertyName, null);
                    child.Save();
                }
            }
        }
    }
}
