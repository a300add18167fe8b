using LANNETRA.Droid.Implementations;
using LANNETRA.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(ImeiService))]
namespace LANNETRA.Droid.Implementations
{
    /// <summary>
    /// Android lets an app read no IMEI, so the phone is identified by its Android ID, the same
    /// identifier that CrossDeviceInfo.Current.Id reports.
    /// </summary>
    public class ImeiService : IImeiService
    {
        public string GetIMEI()
        {
            return Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;
        }
    }
}
