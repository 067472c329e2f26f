// Stand-in for the Habanero framework's loading and storage classes (Habanero.BO), written from UseCaseManager's calls alone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using Habanero.Base;
using Habanero.BO.ClassDefinition;

namespace Habanero.BO
{
    public interface IDataAccessor
    {
    }

    public class DataAccessorInMemory : IDataAccessor
    {
        public DataAccessorInMemory() : this(new DataStoreInMemory())
        {
        }

        public DataAccessorInMemory(DataStoreInMemory store)
        {
            Store = store;
        }

        internal DataStoreInMemory Store { get; private set; }
    }

    /// <summary>Every saved object's values, by class name and key; Save/Load write and read it as one file.</summary>
    public class DataStoreInMemory
    {
        private Dictionary<string, Dictionary<Guid, Dictionary<string, object>>> _tables =
            new Dictionary<string, Dictionary<Guid, Dictionary<string, object>>>();

        public void Save(string filePath)
        {
            using (FileStream stream = File.Create(filePath))
            {
                new BinaryFormatter().Serialize(stream, _tables);
            }
        }

        public void Load(string filePath)
        {
            using (FileStream stream = File.OpenRead(filePath))
            {
                _tables = (Dictionary<string, Dictionary<Guid, Dictionary<string, object>>>)new BinaryFormatter().Deserialize(stream);
            }
        }

        internal Dictionary<Guid, Dictionary<string, object>> Table(string className)
        {
            Dictionary<Guid, Dictionary<string, object>> table;
            if (!_tables.TryGetValue(className, out table))
            {
                _tables[className] = table = new Dictionary<Guid, Dictionary<string, object>>();
            }
            return table;
        }

        internal void Write(string className, Guid key, Dictionary<string, object> row)
        {
            Table(className)[key] = row;
        }

        internal void Delete(string className, Guid? key)
        {
            if (key != null) Table(className).Remove(key.Value);
        }
    }

    public static class BORegistry
    {
        public static IDataAccessor DataAccessor { get; set; }

        internal static DataStoreInMemory Store
        {
            get
            {
                DataAccessorInMemory accessor = DataAccessor as DataAccessorInMemory;
                if (accessor == null)
                {
                    DataAccessor = accessor = new DataAccessorInMemory();
                }
                return accessor.Store;
            }
        }
    }

    /// <summary>The identity map: one live instance per saved object until ClearLoadedObjects.</summary>
    public class BusinessObjectManager
    {
        private static readonly BusinessObjectManager _instance = new BusinessObjectManager();
        private readonly Dictionary<string, BusinessObject> _loaded = new Dictionary<string, BusinessObject>();

        public static BusinessObjectManager Instance
        {
            get { return _instance; }
        }

        public void ClearLoadedObjects()
        {
            _loaded.Clear();
        }

        private static string Key(string className, Guid? id)
        {
            return className + ":" + id;
        }

        internal void Add(BusinessObject bo)
        {
            _loaded[Key(bo.ClassDef.ClassName, bo.KeyValue)] = bo;
        }

        internal void Remove(BusinessObject bo)
        {
            _loaded.Remove(Key(bo.ClassDef.ClassName, bo.KeyValue));
        }

        internal BusinessObject Get(string className, Guid id)
        {
            BusinessObject bo;
            _loaded.TryGetValue(Key(className, id), out bo);
            return bo;
        }
    }

    /// <summary>Loads business objects from the current data store through the identity map.</summary>
    public static class Broker
    {
        public static BusinessObjectCollection<T> GetBusinessObjectCollection<T>(string criteria, string orderBy) where T : BusinessObject, new()
        {
            BusinessObjectCollection<T> col = new BusinessObjectCollection<T>();
            col.Load(criteria, orderBy);
            return col;
        }

        public static BusinessObjectCollection<T> GetBusinessObjectCollection<T>(string criteria) where T : BusinessObject, new()
        {
            return GetBusinessObjectCollection<T>(criteria, "");
        }

        public static BusinessObjectCollection<T> GetBusinessObjectCollection<T>(Criteria criteria) where T : BusinessObject, new()
        {
            BusinessObjectCollection<T> col = new BusinessObjectCollection<T>();
            col.Load(criteria, "");
            return col;
        }

        public static T GetBusinessObject<T>(IPrimaryKey id) where T : BusinessObject, new()
        {
            ClassDef classDef = ClassDef.Get<T>();
            T bo = (T)Find(classDef, classDef.PrimaryKeyPropertyName, ((PrimaryKey)id).Value).FirstOrDefault();
            if (bo == null)
            {
                throw new BusObjDeleteConcurrencyControlException("A Error has occured since the object you are trying to refresh has been deleted by another user. "
                    + "There are no records in the database for the Class: " + classDef.ClassName + " identified by " + id);
            }
            return bo;
        }

        internal static List<T> Query<T>(Criteria criteria, string orderBy) where T : BusinessObject, new()
        {
            ClassDef classDef = ClassDef.Get<T>();
            List<T> result = All(classDef).Cast<T>().Where(bo => criteria == null || criteria.IsMatch(bo)).ToList();
            // This stub reads the order string as one property name and sorts ascending, so "Name
            // DESC" or a comma list throws as an unknown property. Habanero reads several fields,
            // each with its own direction.
            return string.IsNullOrEmpty(orderBy) ? result
                : result.OrderBy(bo => bo.GetPropertyValue(orderBy.Trim()), Comparer<object>.Default).ToList();
        }

        /// <summary>Stored objects (live instances where loaded) whose property currently holds the value.</summary>
        internal static IEnumerable<BusinessObject> Find(ClassDef classDef, string propName, object value)
        {
            if (value == null) return Enumerable.Empty<BusinessObject>();
            if (propName == classDef.PrimaryKeyPropertyName)
            {
                Guid key = (Guid)value;
                BusinessObject live = BusinessObjectManager.Instance.Get(classDef.ClassName, key);
                Dictionary<string, object> row;
                if (!BORegistry.Store.Table(classDef.ClassName).TryGetValue(key, out row)) return Enumerable.Empty<BusinessObject>();
                return new[] { live ?? Instantiate(classDef, row) };
            }
            return All(classDef).Where(bo => Equals(bo.GetPropertyValue(propName), value));
        }

        private static IEnumerable<BusinessObject> All(ClassDef classDef)
        {
            foreach (KeyValuePair<Guid, Dictionary<string, object>> row in BORegistry.Store.Table(classDef.ClassName).ToList())
            {
                yield return BusinessObjectManager.Instance.Get(classDef.ClassName, row.Key) ?? Instantiate(classDef, row.Value);
            }
        }

        private static BusinessObject Instantiate(ClassDef classDef, Dictionary<string, object> row)
        {
            BusinessObject bo = (BusinessObject)Activator.CreateInstance(classDef.ClassType, true);
            bo.LoadFrom(row);
            BusinessObjectManager.Instance.Add(bo);
            return bo;
        }

        /// <summary>Reads the criteria strings the project uses: "", "X IS NULL", "X='value'", "A.B = 'value'".</summary>
        internal static Criteria ParseCriteria(string criteria)
        {
            // This stub reads only a single condition, "X IS NULL" or "X='value'", and throws on
            // anything else. Habanero's criteria parser also reads AND, OR and operators such as
            // <, > and LIKE.
            if (string.IsNullOrEmpty(criteria) || criteria.Trim().Length == 0) return null;
            Match match = Regex.Match(criteria.Trim(), @"^([\w\.]+)\s*(?:IS\s+NULL|=\s*'([^']*)')$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new Habanero.Base.Exceptions.HabaneroDeveloperException("The criteria '" + criteria + "' cannot be read.", "");
            }
            return match.Groups[2].Success
                ? new Criteria(match.Groups[1].Value, Criteria.ComparisonOp.Equals, match.Groups[2].Value)
                : new Criteria(match.Groups[1].Value, Criteria.ComparisonOp.Is, "NULL");
        }
    }
}
