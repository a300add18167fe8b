using SQLite;

namespace LANNETRA.Common.Models.Local
{
    /// <summary>
    /// Stores PercOccPlusModel rows in SQLite with an auto-incremented ID primary key.
    /// </summary>
    public class PercOccPlusLocalModel : PercOccPlusModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
    }
}
