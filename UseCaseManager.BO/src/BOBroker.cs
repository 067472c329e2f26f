using System.IO;
using System.Reflection;
using Habanero.BO;
using Habanero.BO.ClassDefinition;

namespace UseCaseManager.BO
{
    /// <summary>
    /// Provides the class definitions XML that is embedded as a resource in this assembly.
    /// </summary>
    public static class BOBroker
    {
        /// <summary>
        /// Reads the class definitions XML embedded as a resource; the resource name must match the
        /// default namespace plus the file name.
        /// </summary>
        public static string GetClassDefsXml()
        {
            Assembly assembly = typeof(BOBroker).Assembly;

            // Returns null when the resource name is wrong, and then the reader constructor
            // throws.
            using (Stream stream = assembly.GetManifestResourceStream("UseCaseManager.BO.ClassDefs.xml"))
            using (StreamReader streamReader = new StreamReader(stream))
            {
                return streamReader.ReadToEnd();
            }
        }
    }
}
