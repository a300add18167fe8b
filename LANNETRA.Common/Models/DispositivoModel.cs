/*
 * Describes a registered device with identifying strings, an Activo flag, two non-nullable
 * timestamps, the user's name and id, and a TokenFCM string.
 */
using System;

namespace LANNETRA.Common.Models
{
    public class DispositivoModel
    {
        public string IdDispositivo { get; set; }
        public string Marca { get; set; }
        public string Modelo { get; set; }
        public string Nombre { get; set; }
        public string Version { get; set; }
        public bool Activo { get; set; }
        public DateTime FechaSolicitud { get; set; }
        public DateTime FechaAlta { get; set; }
        public string Usuario { get; set; }
        public string IdUsuario { get; set; }
        public string TokenFCM { get; set; }
    }
}
