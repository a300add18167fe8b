/*
 * Links a user identifier to a device identifier, both kept as strings.
 */
namespace LANNETRA.Common.Models
{
    public class UsuarioDispositivoModel
    {
        public string Usuario { get; set; }
        public string Dispositivo { get; set; }
    }
}
