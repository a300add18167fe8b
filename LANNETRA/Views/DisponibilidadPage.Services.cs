/*
 * Adds two public service-interface fields to the partial DisponibilidadPage page class.
 */
using LANNETRA.Helpers;
using LANNETRA.ViewModels;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
    public partial class DisponibilidadPage : ContentPage
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public IListService listService;
        public IGfsDisponibilidadService gfsDisponibilidadService;
    }
}
