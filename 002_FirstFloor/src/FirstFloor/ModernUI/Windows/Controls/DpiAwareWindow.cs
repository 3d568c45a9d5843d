using System.Windows;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// The window that the modern dialogs derive from.
    /// </summary>
    public class DpiAwareWindow : Window
    {
    }
}
