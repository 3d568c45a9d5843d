using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// Represents a modern dialog without buttons at the bottom.
    /// </summary>
    public class ModernDialogWithoutButtons : Window
    {
        #region Dependency Properties
        // BackgroundContent
        public static readonly DependencyProperty BackgroundContentProperty = DependencyProperty.Register("BackgroundContent",
          typeof(object), typeof(ModernDialogWithoutButtons));

        /// <summary>
        /// Content that is located behind the overlay
        /// </summary>
        public object BackgroundContent
        {
            get { return GetValue(BackgroundContentProperty); }
            set { SetValue(BackgroundContentProperty, value); }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ModernDialogWithoutButtons" /> class.
        /// </summary>
        public ModernDialogWithoutButtons() {
            // Selects the theme style keyed to this type instead of the plain Window style.
            DefaultStyleKey = typeof(ModernDialogWithoutButtons);

            // Centering needs the Owner set below. Without one, the dialog is not centered over
            // the app.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The first window created can itself become MainWindow, and a window cannot own
            // itself. Application.Current is null when no WPF Application object exists.
            if(Application.Current != null && Application.Current.MainWindow != this) {
                Owner = Application.Current.MainWindow;
            }
        }

    }
}
