/*
 * Code-behind for a resource dictionary whose entries come from its paired XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Style
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OcupacionPageStyle : ResourceDictionary
    {
        public OcupacionPageStyle()
        {
            // Loads the XAML-defined resources into this dictionary; without this call it stays
            // empty.
            InitializeComponent();
        }
    }
}
