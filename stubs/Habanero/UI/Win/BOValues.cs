// Stands in for the Windows Forms side of the Habanero framework (Habanero.UI.Win), written from this
// project's calls alone: reads, converts and looks up property values for grids and editor forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Habanero.BO;
using Habanero.BO.ClassDefinition;

namespace Habanero.UI.Win
{
    /// <summary>One entry of a drop-down: a related object's key and its text.</summary>
    internal class LookupItem
    {
        internal LookupItem(object value, string text)
        {
            Value = value;
            Text = text ?? "";
        }

        internal object Value { get; private set; }
        internal string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }

    internal static class BOValues
    {
        /// <summary>Turns text or a drop-down entry into a value of the property's type; blank is null.</summary>
        internal static object Convert(object value, Type type, List<LookupItem> lookup)
        {
            if (lookup != null)
            {
                LookupItem item = value as LookupItem ?? lookup.FirstOrDefault(i => value != null && i.Text == value.ToString());
                return item == null ? null : item.Value;
            }
            if (value == null || value is DBNull || value.ToString().Trim() == "") return null;
            if (type == typeof(Guid)) return value is Guid ? value : new Guid(value.ToString());
            return System.Convert.ChangeType(value, type);
        }

        /// <summary>The single relationship whose foreign key is this property, if it names a loaded class.</summary>
        internal static IRelationshipDef LookupRelationship(ClassDef classDef, string propertyName)
        {
            return classDef.RelationshipDefCol.FirstOrDefault(rel => !rel.IsMultiple && rel.OwnerPropertyName == propertyName
                                                                     && ClassDef.ClassDefs[rel.RelatedObjectClassName] != null);
        }

        /// <summary>The related class's objects, loaded through the Broker, by their text.</summary>
        internal static List<LookupItem> LoadLookup(IRelationshipDef relationship)
        {
            ClassDef related = ClassDef.ClassDefs[relationship.RelatedObjectClassName];
            MethodInfo load = typeof(Broker).GetMethods().First(m => m.Name == "GetBusinessObjectCollection" && m.IsGenericMethodDefinition
                && m.GetParameters().Length == 2 && m.GetParameters().All(p => p.ParameterType == typeof(string)));
            IList objects = (IList) load.MakeGenericMethod(related.ClassType).Invoke(null, new object[] {"", ""});
            return objects.Cast<BusinessObject>()
                .Select(bo => new LookupItem(bo.GetPropertyValue(relationship.RelatedPropertyName), bo.ToString()))
                .OrderBy(item => item.Text).ToList();
        }

        internal static LookupItem Find(List<LookupItem> lookup, object value)
        {
            return value == null ? null : lookup.FirstOrDefault(item => value.Equals(item.Value));
        }
    }
}
