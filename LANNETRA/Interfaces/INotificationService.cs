/*
 * Contract for platform code that supplies the notification token as a string.
 */
namespace LANNETRA.Interfaces
{
    public interface INotificationService
    {
        string GetTokenNotification();
    }
}
