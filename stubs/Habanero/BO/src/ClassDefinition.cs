// Stand-in for the Habanero framework's Habanero.BO.ClassDefinition namespace (written from UseCaseManager's calls alone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Habanero.Base.Exceptions;
using Habanero.BO.Loaders;

namespace Habanero.BO.ClassDefinition
{
    public enum PropReadWriteRule
    {
        ReadWrite,
        ReadOnly,
        WriteOnce,
        WriteNew
    }

    /// <summary>
    /// Only Prevent and DereferenceRelated exist in this stub, while Habanero also has
    /// DeleteRelated and DoNothing.
    /// </summary>
    public enum DeleteParentAction
    {
        Prevent,
        DereferenceRelated
    }

    /// <summary>The definition of one business object class: properties, key, relationships and UI.</summary>
    public class ClassDef
    {
        private static readonly ClassDefCol _classDefs = new ClassDefCol();
        private readonly string _typeName;
        private Type _classType;

        internal ClassDef(string className, string typeName)
        {
            ClassName = className;
            _typeName = typeName;
            PropDefColIncludingInheritance = new PropDefCol();
            RelationshipDefCol = new RelationshipDefCol();
            UIDefCol = new UIDefCol();
        }

        public static ClassDefCol ClassDefs
        {
            get { return _classDefs; }
        }

        public string ClassName { get; private set; }
        public PropDefCol PropDefColIncludingInheritance { get; private set; }
        public RelationshipDefCol RelationshipDefCol { get; private set; }
        public UIDefCol UIDefCol { get; private set; }
        internal string PrimaryKeyPropertyName { get; set; }

        public Type ClassType
        {
            get
            {
                if (_classType == null)
                {
                    _classType = Type.GetType(_typeName) ?? AppDomain.CurrentDomain.GetAssemblies()
                        .Select(a => a.GetType(_typeName.Split(',')[0].Trim())).FirstOrDefault(t => t != null);
                }
                return _classType;
            }
        }

        public static ClassDef Get<T>()
        {
            return ClassDefs.GetByType(typeof(T));
        }

        public static void LoadClassDefs(XmlClassDefsLoader loader)
        {
            foreach (ClassDef classDef in loader.LoadClassDefs())
            {
                ClassDefs.Add(classDef);
            }
        }
    }

    public class ClassDefCol : IEnumerable<ClassDef>
    {
        private readonly List<ClassDef> _classDefs = new List<ClassDef>();

        internal ClassDef this[string className]
        {
            get { return _classDefs.FirstOrDefault(c => c.ClassName == className); }
        }

        internal ClassDef GetByType(Type type)
        {
            ClassDef classDef = _classDefs.FirstOrDefault(c => c.ClassName == type.Name && c.ClassType == type);
            if (classDef == null)
            {
                throw new HabaneroDeveloperException("No class definition is loaded for " + type.FullName, "");
            }
            return classDef;
        }

        internal void Add(ClassDef classDef)
        {
            _classDefs.RemoveAll(c => c.ClassName == classDef.ClassName);
            _classDefs.Add(classDef);
        }

        public void Clear()
        {
            _classDefs.Clear();
        }

        public IEnumerator<ClassDef> GetEnumerator()
        {
            return _classDefs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PropDef
    {
        internal PropDef(string propertyName, Type propertyType, string displayName, bool compulsory, PropReadWriteRule rule)
        {
            PropertyName = propertyName;
            PropertyType = propertyType;
            DisplayName = displayName;
            Compulsory = compulsory;
            ReadWriteRule = rule;
        }

        public string PropertyName { get; private set; }
        public Type PropertyType { get; private set; }
        public string DisplayName { get; private set; }
        public bool Compulsory { get; private set; }
        public PropReadWriteRule ReadWriteRule { get; private set; }
    }

    public class PropDefCol : IEnumerable<PropDef>
    {
        private readonly List<PropDef> _propDefs = new List<PropDef>();

        public PropDef this[string propertyName]
        {
            get { return _propDefs.FirstOrDefault(p => string.Equals(p.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase)); }
        }

        internal void Add(PropDef propDef)
        {
            _propDefs.Add(propDef);
        }

        public IEnumerator<PropDef> GetEnumerator()
        {
            return _propDefs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public interface IRelationshipDef
    {
        string RelationshipName { get; }
        string RelatedObjectClassName { get; }
        string OwnerPropertyName { get; }
        string RelatedPropertyName { get; }
        bool IsMultiple { get; }
        DeleteParentAction DeleteParentAction { get; }
    }

    internal class RelationshipDef : IRelationshipDef
    {
        public string RelationshipName { get; set; }
        public string RelatedObjectClassName { get; set; }
        public string OwnerPropertyName { get; set; }
        public string RelatedPropertyName { get; set; }
        public bool IsMultiple { get; set; }
        public DeleteParentAction DeleteParentAction { get; set; }
    }

    public class RelationshipDefCol : IEnumerable<IRelationshipDef>
    {
        private readonly List<IRelationshipDef> _relationshipDefs = new List<IRelationshipDef>();

        public IRelationshipDef this[string relationshipName]
        {
            get { return _relationshipDefs.FirstOrDefault(r => r.RelationshipName == relationshipName); }
        }

        internal void Add(IRelationshipDef relationshipDef)
        {
            _relationshipDefs.Add(relationshipDef);
        }

        public IEnumerator<IRelationshipDef> GetEnumerator()
        {
            return _relationshipDefs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UIDefCol
    {
        private readonly List<UIDef> _uiDefs = new List<UIDef>();

        public UIDef this[string name]
        {
            get { return _uiDefs.FirstOrDefault(u => u.Name == name); }
        }

        internal void Add(UIDef uiDef)
        {
            _uiDefs.Add(uiDef);
        }
    }

    public class UIDef
    {
        internal UIDef(string name, UIGrid grid, UIForm form)
        {
            Name = name;
            UIGrid = grid;
            UIForm = form;
        }

        public string Name { get; private set; }
        public UIGrid UIGrid { get; private set; }
        public UIForm UIForm { get; private set; }
    }

    public class UIGrid : List<UIGridColumn>
    {
    }

    public class UIGridColumn
    {
        internal UIGridColumn(string propertyName, string heading, bool editable, int width)
        {
            PropertyName = propertyName;
            Heading = heading;
            Editable = editable;
            Width = width;
        }

        public string PropertyName { get; private set; }
        public string Heading { get; private set; }
        public bool Editable { get; private set; }
        public int Width { get; private set; }
    }

    public class UIForm : List<UIFormField>
    {
    }

    public class UIFormField
    {
        internal UIFormField(string propertyName, string label, bool editable)
        {
            PropertyName = propertyName;
            Label = label;
            Editable = editable;
        }

        public string PropertyName { get; private set; }
        public string Label { get; private set; }
        public bool Editable { get; private set; }
    }
}
