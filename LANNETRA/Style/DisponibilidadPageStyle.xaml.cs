/*
 * Code-behind for a XAML-compiled resource dictionary whose constructor loads its markup-declared
 * resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Style {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisponibilidadPageStyle : ResourceDictionary {
        
        public DisponibilidadPageStyle() {
            // Without this call, the dictionary stays empty of its XAML-defined entries.
            InitializeComponent();
        }
    }
}
