/*
 * Platform contract that supplies the database path and drops the database asynchronously,
 * returning a bool.
 */
using System.Threading.Tasks;

namespace LANNETRA.Interfaces
{
    public interface IPathService
    {
        string GetDatabasePath();
        Task<bool> DropDatabase();
    }
}
