/*
 * Receives a token reply through Newtonsoft.Json, mapping each JSON key named in JsonProperty onto
 * a property.
 */
using Newtonsoft.Json;
using System;

namespace LANNETRA.Common.Models
{
    public class TokenResponse
    {
        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; }

        [JsonProperty(PropertyName = "token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Kept as a plain number, while the absolute expiry arrives separately in Expires.
        /// </summary>
        [JsonProperty(PropertyName = "expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }

        /// <summary>
        /// These snake-case properties keep the JSON spelling, but the attribute still controls
        /// binding.
        /// </summary>
        [JsonProperty(PropertyName = "nombre_completo")]
        public string nombre_completo { get; set; }

        [JsonProperty(PropertyName = "empresa_contratista")]
        public string empresa_contratista { get; set; }

        [JsonProperty(PropertyName = "url_imagen_avatar")]
        public string url_imagen_avatar { get; set; }

        [JsonProperty(PropertyName = "id_ciudad")]
        public string id_ciudad { get; set; }

        [JsonProperty(PropertyName = "ciudad")]
        public string ciudad { get; set; }

        /// <summary>
        /// The JSON keys begin with a dot, so only these attribute names bind them; their values
        /// are parsed as DateTime.
        /// </summary>
        [JsonProperty(PropertyName = ".issued")]
        public DateTime Issued { get; set; }

        [JsonProperty(PropertyName = ".expires")]
        public DateTime Expires { get; set; }
    }
}
