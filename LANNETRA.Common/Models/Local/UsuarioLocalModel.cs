/*
 * Stores UsuarioModel rows in SQLite with an auto-incremented ID primary key.
 */
using SQLite;

namespace LANNETRA.Common.Models.Local
{
    public class UsuarioLocalModel : UsuarioModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
    }
}
