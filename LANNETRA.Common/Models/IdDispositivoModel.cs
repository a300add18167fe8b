/*
 * Carries the same six string properties as DispositivoModel, without the Activo flag, the
 * timestamps or the user fields.
 */
using System;

namespace LANNETRA.Common.Models
{
    // Rappresenta il modello
    public class IdDispositivoModel
    {
        public string IdDispositivo { get; set; }
        public string Marca { get; set; }
        public string Modelo { get; set; }
        public string Nombre { get; set; }
        public string Version { get; set; }
        public string TokenFCM { get; set; }
    }
}
