/*
 * Pairs one local user record with that user's list of per-hotel option permissions.
 */
using LANNETRA.Common.Models.Local;
using System.Collections.Generic;

namespace LANNETRA.Common.Models
{
    public class UserResponse
    {
        public UsuarioLocalModel AspNetUsersLANNETRA { get; set; }
        public List<SeguridadOpcionHotelLocalModel> SeguridadOpcionHotel { get; set; }
    }
}
