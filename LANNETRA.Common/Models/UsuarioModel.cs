/*
 * Holds a signed-in user's identity, token data and access flags.
 */
namespace LANNETRA.Common.Models
{
    public class UsuarioModel
    {
        public string IdNetUser { get; set; }
        public string IdUsuario { get; set; }
        public string Nombre { get; set; }
        public string Email { get; set; }
        public string UrlAvatar { get; set; }
        public string TokenType { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Expiry is kept as text, unlike the DateTime in TokenResponse, so it must be parsed
        /// before comparing.
        /// </summary>
        public string FechaExpiracionToken { get; set; }
        /// <summary>
        /// One flag per hotel name in NombreHotel.
        /// </summary>
        public bool Nord { get; set; }
        public bool Ovest { get; set; }
        public bool Stadio { get; set; }
        public bool Cons { get; set; }
        public bool Nivel1 { get; set; }
        public bool Nivel2 { get; set; }
        public bool Nivel3 { get; set; }
        public bool AdministraDispositivo { get; set; }
    }
}
