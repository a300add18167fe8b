using LANNETRA.Models;
using LANNETRA.ViewModels;
using LANNETRA.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisponibilidadPage : ContentPage
    {
    }
}
