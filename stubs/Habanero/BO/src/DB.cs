// Stand-in for the Habanero framework's Habanero.DB namespace (written from UseCaseManager's calls alone).
// The project only constructs these; no database is ever opened.
namespace Habanero.DB
{
    public interface IDatabaseConnection
    {
    }

    public class DatabaseConfig
    {
        public DatabaseConfig(string vendor, string server, string database, string user, string password, string port)
        {
        }

        public IDatabaseConnection GetDatabaseConnection()
        {
            return new DatabaseConnection();
        }
    }

    public class DatabaseConnection : IDatabaseConnection
    {
        internal DatabaseConnection()
        {
        }

        public static IDatabaseConnection CurrentConnection { get; set; }
    }
}
