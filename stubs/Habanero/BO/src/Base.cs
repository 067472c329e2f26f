// Stand-in for the Habanero framework's Habanero.Base namespace (written from UseCaseManager's calls alone).
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Habanero.BO;
using Habanero.BO.ClassDefinition;

[assembly: InternalsVisibleTo("Habanero.UI")]

namespace Habanero.Base
{
    public interface IBusinessObject
    {
    }

    public interface IBOProp
    {
        Type PropertyType { get; }
        bool IsDirty { get; }
        object Value { get; }
        string PropertyValueString { get; }
    }

    public interface IPrimaryKey
    {
    }

    public interface IBusinessObjectCollection : IList
    {
        ClassDef ClassDef { get; }
        IBusinessObject CreateBusinessObject();
        void SaveAll();
    }

    /// <summary>Raised when objects are added to or removed from a collection, so grids showing it follow.</summary>
    internal interface ICollectionChanged
    {
        event EventHandler Changed;
    }

    public interface IExceptionNotifier
    {
        void Notify(Exception ex, string furtherMessage, string title);
    }

    public static class GlobalRegistry
    {
        private static IExceptionNotifier _notifier = new RethrowingExceptionNotifier();
        public static string ApplicationName { get; set; }
        public static string ApplicationVersion { get; set; }

        public static IExceptionNotifier UIExceptionNotifier
        {
            get { return _notifier; }
            set { _notifier = value; }
        }

        private class RethrowingExceptionNotifier : IExceptionNotifier
        {
            public void Notify(Exception ex, string furtherMessage, string title)
            {
                throw new Exception(furtherMessage, ex);
            }
        }
    }

    public class DateTimeNow
    {
        public static DateTime Value
        {
            get { return DateTime.Now; }
        }
    }

    /// <summary>A condition on one property, or two conditions joined by a logical operator.</summary>
    public class Criteria
    {
        /// <summary>
        /// Only three comparisons exist in this stub, while Habanero's ComparisonOp has more, such
        /// as GreaterThan, NotEquals and Like.
        /// </summary>
        public enum ComparisonOp
        {
            Equals,
            Is,
            LessThanEqual
        }

        /// <summary>
        /// Or is the only logical operator in this stub, while Habanero also has And and Not.
        /// </summary>
        public enum LogicalOp
        {
            Or
        }

        private readonly string _propertyName;
        private readonly ComparisonOp _comparisonOp;
        private readonly object _value;
        private readonly Criteria _left;
        private readonly Criteria _right;

        public Criteria(string propName, ComparisonOp op, object value)
        {
            _propertyName = propName;
            _comparisonOp = op;
            _value = value;
        }

        /// <summary>
        /// This stub ignores the operator argument, and IsMatch always joins the two sides with OR.
        /// </summary>
        public Criteria(Criteria lhs, LogicalOp op, Criteria rhs)
        {
            _left = lhs;
            _right = rhs;
        }

        internal bool IsMatch(BusinessObject bo)
        {
            if (_left != null) return _left.IsMatch(bo) || _right.IsMatch(bo);
            object actual = bo.GetPropertyValueByPath(_propertyName);
            object expected = _value is string && ((string)_value).ToUpperInvariant() == "NULL" ? null : _value;
            switch (_comparisonOp)
            {
                case ComparisonOp.Is:
                    return expected == null ? actual == null : Equals(actual, expected);
                case ComparisonOp.LessThanEqual:
                    return actual != null && expected != null && ((IComparable)actual).CompareTo(expected) <= 0;
                default:
                    return actual != null && expected != null && Equals(actual, ConvertTo(expected, actual.GetType()));
            }
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            string text = value.ToString();
            if (text.Length == 0) return null;
            if (type == typeof(Guid)) return new Guid(text);
            if (type == typeof(DateTime)) return DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
