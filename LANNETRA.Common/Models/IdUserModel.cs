namespace LANNETRA.Common.Models
{
    // Rappresenta il modello
    public class IdUserModel
    {
        /// <summary>
        /// Wraps only the user id, so it can travel as an object and not a bare string.
        /// </summary>
        public string IdUsuario { get; set; }
    }
}
