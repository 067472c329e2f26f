// Stand-in for the Habanero framework's Habanero.BO.Loaders namespace (written from UseCaseManager's calls alone).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Habanero.BO.ClassDefinition;

namespace Habanero.BO.Loaders
{
    public class DtdLoader
    {
    }

    /// <summary>
    /// Reads class definitions from plain XML: classes/class(name, type) holding property, primaryKey,
    /// relationship and ui(grid/column, form/field) elements.
    /// </summary>
    public class XmlClassDefsLoader
    {
        /// <summary>
        /// Only these five type names are recognised, and a property without a type attribute
        /// becomes a string; any other type name makes the dictionary lookup throw
        /// KeyNotFoundException, whereas Habanero resolves property types by type and assembly
        /// name.
        /// </summary>
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>
        {
            {"Guid", typeof(Guid)}, {"DateTime", typeof(DateTime)}, {"int", typeof(int)},
            {"string", typeof(string)}, {"bool", typeof(bool)}
        };

        private readonly string _classDefsXml;

        /// <summary>
        /// The dtdLoader argument is ignored, so the XML is never validated against a DTD, unlike
        /// Habanero's loader, which checks class definitions against its DTDs before reading them.
        /// </summary>
        public XmlClassDefsLoader(string classDefsXml, DtdLoader dtdLoader)
        {
            _classDefsXml = classDefsXml;
        }

        internal IEnumerable<ClassDef> LoadClassDefs()
        {
            return XDocument.Parse(_classDefsXml).Root.Elements("class").Select(LoadClassDef).ToList();
        }

        private static ClassDef LoadClassDef(XElement classElement)
        {
            ClassDef classDef = new ClassDef((string)classElement.Attribute("name"), (string)classElement.Attribute("type"));
            foreach (XElement prop in classElement.Elements("property"))
            {
                string name = (string)prop.Attribute("name");
                classDef.PropDefColIncludingInheritance.Add(new PropDef(name, _types[(string)prop.Attribute("type") ?? "string"],
                    (string)prop.Attribute("displayName") ?? Regex.Replace(name, "(?<!^)([A-Z])", " $1"),
                    (bool?)prop.Attribute("compulsory") ?? false,
                    (PropReadWriteRule)Enum.Parse(typeof(PropReadWriteRule), (string)prop.Attribute("readWriteRule") ?? "ReadWrite")));
            }
            classDef.PrimaryKeyPropertyName = (string)classElement.Element("primaryKey").Attribute("property");
            foreach (XElement rel in classElement.Elements("relationship"))
            {
                classDef.RelationshipDefCol.Add(new RelationshipDef
                {
                    RelationshipName = (string)rel.Attribute("name"),
                    RelatedObjectClassName = (string)rel.Attribute("relatedClass"),
                    OwnerPropertyName = (string)rel.Attribute("ownerProperty"),
                    RelatedPropertyName = (string)rel.Attribute("relatedProperty"),
                    IsMultiple = (string)rel.Attribute("type") == "multiple",
                    DeleteParentAction = (DeleteParentAction)Enum.Parse(typeof(DeleteParentAction), (string)rel.Attribute("deleteAction") ?? "Prevent")
                });
            }
            foreach (XElement ui in classElement.Elements("ui"))
            {
                classDef.UIDefCol.Add(new UIDef((string)ui.Attribute("name"), LoadGrid(classDef, ui.Element("grid")), LoadForm(classDef, ui.Element("form"))));
            }
            return classDef;
        }

        private static UIGrid LoadGrid(ClassDef classDef, XElement gridElement)
        {
            UIGrid grid = new UIGrid();
            if (gridElement == null) return grid;
            foreach (XElement column in gridElement.Elements("column"))
            {
                string name = (string)column.Attribute("property");
                bool reflective = name.StartsWith("-");
                grid.Add(new UIGridColumn(name, (string)column.Attribute("heading") ?? DisplayName(classDef, name),
                    !reflective && ((bool?)column.Attribute("editable") ?? true), (int?)column.Attribute("width") ?? 100));
            }
            return grid;
        }

        private static UIForm LoadForm(ClassDef classDef, XElement formElement)
        {
            UIForm form = new UIForm();
            IEnumerable<XElement> fields = formElement == null ? null : formElement.Elements("field");
            if (fields == null)
            {
                form.AddRange(classDef.PropDefColIncludingInheritance.Where(p => p.PropertyName != classDef.PrimaryKeyPropertyName)
                    .Select(p => new UIFormField(p.PropertyName, p.DisplayName, true)));
                return form;
            }
            foreach (XElement field in fields)
            {
                string name = (string)field.Attribute("property");
                form.Add(new UIFormField(name, (string)field.Attribute("label") ?? DisplayName(classDef, name), (bool?)field.Attribute("editable") ?? true));
            }
            return form;
        }

        private static string DisplayName(ClassDef classDef, string propertyName)
        {
            PropDef propDef = classDef.PropDefColIncludingInheritance[propertyName];
            return propDef != null ? propDef.DisplayName : propertyName.Trim('-');
        }
    }
}
