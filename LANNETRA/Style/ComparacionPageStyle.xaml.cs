/*
 * Backs a XAML resource dictionary compiled at build time, filled when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Style
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComparacionPageStyle : ResourceDictionary
    {
        public ComparacionPageStyle()
        {
            // Loads the entries declared in the paired XAML; without it the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
