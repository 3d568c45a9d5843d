/*
 * Each caption is a fixed English literal returned on every call, so it does not follow the
 * current UI culture.
 */
namespace FirstFloor.ModernUI
{
    /// <summary>
    /// The captions of the dialog buttons.
    /// </summary>
    public static class Resources
    {
        public static string Ok { get { return "OK"; } }

        public static string Cancel { get { return "Cancel"; } }

        public static string Yes { get { return "Yes"; } }

        public static string No { get { return "No"; } }

        public static string Close { get { return "Close"; } }
    }
}
