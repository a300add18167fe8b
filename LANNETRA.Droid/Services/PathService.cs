using System.IO;
using System.Threading.Tasks;
using LANNETRA.Droid.Services;
using LANNETRA.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(PathService))]
namespace LANNETRA.Droid.Services
{
    /// <summary>
    /// The local SQLite store: one file in the app's private files folder, shared by DataService and DB.
    /// </summary>
    public class PathService : IPathService
    {
        public string GetDatabasePath()
        {
            return Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "LANNETRA.db3");
        }

        /// <summary>
        /// Deletes the store file; false when there was none.
        /// </summary>
        public Task<bool> DropDatabase()
        {
            string path = GetDatabasePath();
            if (!File.Exists(path))
            {
                return Task.FromResult(false);
            }
            File.Delete(path);
            return Task.FromResult(true);
        }
    }
}
