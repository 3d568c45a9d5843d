using System.Windows.Controls;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// The content control that shows a dialog's content.
    /// </summary>
    public class TransitioningContentControl : ContentControl
    {
    }
}
