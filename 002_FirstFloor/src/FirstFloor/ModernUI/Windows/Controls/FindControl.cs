using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// Finds named elements in the visual tree.
    /// </summary>
    public static class FindControl
    {
        /// <summary>
        /// Returns the first T below obj, depth first, whose Name is one of names, or null.
        /// </summary>
        public static T GetChildObject<T>(DependencyObject obj, string[] names) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                var element = child as T;
                if (element != null && names.Contains(element.Name))
                {
                    return element;
                }
                element = GetChildObject<T>(child, names);
                if (element != null)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
