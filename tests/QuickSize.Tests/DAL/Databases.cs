using QuicksizeDAL;
using Xunit;

namespace QuickSize.Tests.DAL
{
    /// <summary>
    /// The two databases made from the shipped scripts in a temp folder, and the app's Assets folder for the JSON lookups,
    /// as the program's start sets them
    /// </summary>
    public class Databases : IDisposable
    {
        /// <summary>
        /// Resolved from the repository root rather than the build output, so the path does not
        /// depend on where the test binaries land.
        /// </summary>
        public static readonly string Assets = Path.Combine(RepoRoot(), "001_Assets", "src", "Assets");

        /// <summary>
        /// A fresh folder for each fixture instance, so concurrent or leftover runs never share
        /// database files.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "quicksize-tests-" + Guid.NewGuid().ToString("N"));

        public Databases()
        {
            BaseDAO.CreateMissingDatabases(Folder, Path.Combine(Assets, "StreamingAssets"));
            BaseDAO.staticdbPath = Folder;
            UnityEngine.Application.dataPath = Assets;
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the database files open, and the recursive delete
            // below would then fail.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(Folder, true);
        }

        private static string RepoRoot()
        {
            string folder = AppContext.BaseDirectory;
            // Walks up from the build output to the folder holding QuickSize.sln. If no ancestor
            // has it, GetDirectoryName reaches null and Path.Combine throws.
            while (!File.Exists(Path.Combine(folder, "QuickSize.sln")))
                folder = Path.GetDirectoryName(folder);
            return folder;
        }
    }

    /// <summary>
    /// One Databases instance is shared by every test class in this collection, and those classes
    /// do not run in parallel with each other.
    /// </summary>
    [CollectionDefinition("Databases")]
    public class DatabasesCollection : ICollectionFixture<Databases>
    {
    }
}
