/*
 * Holds a fixed string key, returned unchanged on every read of Key.
 */
namespace LANNETRA.Common.Helpers
{
    public static class KeyEncripter
    {
        public static string Key
        {
            get
            {
                return "ENCRYPTION_KEY_PLACEHOLDER";
            }
        }
    }
}
