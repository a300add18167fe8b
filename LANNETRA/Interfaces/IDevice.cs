/*
 * Contract for platform code that returns a device identifier string.
 */
namespace LANNETRA.Interfaces
{
    public interface IDevice
    {
        string GetIdentifier();
    }
}
