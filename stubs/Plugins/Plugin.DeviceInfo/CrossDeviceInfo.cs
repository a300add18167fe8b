// Stand-in for Xam.Plugin.DeviceInfo (CrossDeviceInfo): the phone's identity. There is one for the
// whole phone; the phone (stubs/Device) sets its values before it launches the app, and until then
// they keep the plain defaults below.
namespace Plugin.DeviceInfo
{
    public class DeviceInfoImplementation
    {
        public string Id { get; set; } = "0123456789abcdef";

        public string AppVersion { get; set; } = "1.0";

        public string Manufacturer { get; set; } = "Generic";

        public string Model { get; set; } = "Phone";

        public string DeviceName { get; set; } = "phone";

        public string Version { get; set; } = "10";
    }

    public static class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; } = new DeviceInfoImplementation();
    }
}
