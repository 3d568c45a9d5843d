/*
 * A dialog window that applies the style keyed to its own type, opens centered over its owner,
 * takes the application's main window as that owner, and holds arbitrary background content in a
 * dependency property.
 */
using System.Windows;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// Represents a modern looking dialog window.
    /// </summary>
    public class ModernDialogNoCloseBtn : DpiAwareWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModernDialogNoCloseBtn"/> class.
        /// </summary>
        public ModernDialogNoCloseBtn()
        {
            // Keys the default style to this type rather than to DpiAwareWindow.
            this.DefaultStyleKey = typeof( ModernDialogNoCloseBtn );
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            // The check keeps a dialog that is itself the main window from becoming its own owner.
            if ((Application.Current != null) && (Application.Current.MainWindow != this)) {
                Owner = Application.Current.MainWindow;
            }
        }

        public object BackgroundContent
        {
            get { return GetValue( BackgroundContentProperty ); }
            set { SetValue( BackgroundContentProperty, value ); }
        }

        public static readonly DependencyProperty BackgroundContentProperty = DependencyProperty.Register( "BackgroundContent", typeof( object ), typeof( ModernDialogNoCloseBtn ) );

    }
}
