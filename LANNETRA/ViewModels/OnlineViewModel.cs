/*
 * Holds the data shapes and the template selector for an online view, nested inside
 * OnlineViewModel. OnlineTables pairs a description with nullable integer values, OnlineTotale
 * pairs a description with three string values, and NordTemplateSelector picks a list's item
 * template.
 */
using LANNETRA.Common.Models;
using LANNETRA.Services;
using LANNETRA.Views;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.DeviceInfo;
using LANNETRA.Common.Models.Local;
using System.Net.Mail;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace LANNETRA.ViewModels
{
    public class OnlineViewModel
    {
        /// <summary>
        /// It derives from BaseViewModel, but its members are plain auto-properties, so setting
        /// them does not go through SetValue.
        /// </summary>
        public class OnlineTables : BaseViewModel
        {
            public string Descripcion { get; set; }
            /// <summary>
            /// These are nullable, so a missing value stays null rather than reading as 0.
            /// </summary>
            public int? C { get; set; }
            public int? N { get; set; }
            public int? P { get; set; }
            public int? W { get; set; }
            public int? G { get; set; }
            public int? R { get; set; }
            public int? HO { get; set; }
        }
        public class OnlineTotale
        {
            public string Descripcion { get; set; }
            public string DataNord { get; set; }
            public string DataOvest { get; set; }
            public string DataStadio { get; set; }
        }

        /// <summary>
        /// DataTemplateSelector that always applies the Nord template
        /// </summary>
        public class NordTemplateSelector : DataTemplateSelector
        {
            /// <summary>
            /// Neither item nor container is read; if Nord was never assigned, this returns null.
            /// </summary>
            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {

                    return Nord;
            }

            public DataTemplate Nord { get; set; }
            
        }
    }
}
