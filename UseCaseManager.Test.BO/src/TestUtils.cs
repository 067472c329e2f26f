using System;
using Habanero.BO;
using Habanero.BO.ClassDefinition;
using Habanero.BO.Loaders;
using UseCaseManager.BO;

namespace UseCaseManager.Test.BO
{
    /// <summary>
    /// Random test values and the fixture/test setup shared by the BO, Logic and UI tests.
    /// </summary>
    public static class TestUtils
    {
        private static readonly Random _random = new Random();

        public static string GetRandomString()
        {
            return Guid.NewGuid().ToString("N");
        }

        public static int GetRandomInt()
        {
            return _random.Next(0, 100000);
        }

        /// <summary>A random number from min to max, both included.</summary>
        public static int GetRandomInt(int min, int max)
        {
            return _random.Next(min, max + 1);
        }

        /// <summary>A random date (no time part) within about five years of today.</summary>
        public static DateTime GetRandomDate()
        {
            return DateTime.Today.AddDays(_random.Next(-900, 900));
        }

        /// <summary>Tests run on an in-memory store: empty it by starting a fresh one.</summary>
        public static void ClearAllTables()
        {
            BORegistry.DataAccessor = new DataAccessorInMemory();
        }

        public static void WaitForGC()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public static void TestFixtureSetup()
        {
            ClassDef.ClassDefs.Clear();
            ClassDef.LoadClassDefs(new XmlClassDefsLoader(BOBroker.GetClassDefsXml(), new DtdLoader()));
        }

        public static void TestSetup()
        {
            ClearAllTables();
            BusinessObjectManager.Instance.ClearLoadedObjects();
            WaitForGC();
        }
    }
}
