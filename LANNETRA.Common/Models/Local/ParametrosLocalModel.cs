/*
 * Keeps name/value settings as SQLite rows, each keyed by an auto-incremented ID.
 */
using SQLite;

namespace LANNETRA.Common.Models.Local
{
    public class ParametrosLocalModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string Nombre { get; set; }
        public string Valor { get; set; }
    }
}
