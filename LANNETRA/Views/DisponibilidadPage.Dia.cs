/*
 * Adds a private nested day-of-week enum to the partial page class.
 */
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
    public partial class DisponibilidadPage : ContentPage
    {
        /// <summary>
        /// Sunday comes first, so values 0–6 match System.DayOfWeek's numbering.
        /// </summary>
        enum Dia { Domingo, Lunes, Martes, Miercoles, Jueves, Viernes, Sabado }
    }
}
