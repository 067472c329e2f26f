// Stand-in for Antlr.StringTemplate's StringTemplate class (the old Antlr StringTemplate library is not
// served by NuGet): only the members this project calls, rendering $name$ attributes into the template text.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Antlr.StringTemplate
{
    public class StringTemplate
    {
        private readonly string _template;
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();

        public StringTemplate(string template)
        {
            _template = template;
        }

        public void SetAttribute(string name, object value)
        {
            _attributes[name] = value;
        }

        /// <summary>
        /// Renders the template: each $name$ becomes its attribute's value; an attribute never set renders empty.
        /// </summary>
        public override string ToString()
        {
            return Regex.Replace(_template, @"\$(\w+)\$", delegate(Match match)
            {
                object value;
                return _attributes.TryGetValue(match.Groups[1].Value, out value) ? Convert.ToString(value) : "";
            });
        }
    }
}
