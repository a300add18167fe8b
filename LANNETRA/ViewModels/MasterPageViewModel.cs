/*
 * View model assigned once login succeeds; it only creates an ApiServices client. MiLista is a
 * separate holder for a single string.
 */
using LANNETRA.Common.Models;
using LANNETRA.Common.Models.Local;
using LANNETRA.Helpers;
using LANNETRA.Services;
using Xamarin.Forms;

namespace LANNETRA.ViewModels
{
    public class MasterPageViewModel : BaseViewModel
    {
        ApiServices apiService;

        public MasterPageViewModel()
        {
            apiService = new ApiServices();
        }
    }

    public class MiLista
    {
        public string TipoAjuste { get; set; }
    }
}
