using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace FirstFloor.ModernUI.Presentation
{
    /// <summary>
    /// Represents an observable collection of buttons.
    /// </summary>
    public class ButtonCollection : ObservableCollection<Button>
    {
        /// <summary>
        /// Initializes a new instance of the ButtonCollection class.
        /// </summary>
        public ButtonCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ButtonCollection class from the specified Button collection.
        /// </summary>
        public ButtonCollection(IEnumerable<Button> buttons)
        {
            // A missing set throws, while an empty set just yields an empty collection.
            if (buttons == null) {
                throw new ArgumentNullException("buttons");
            }

            // Buttons keep their enumeration order; duplicates and null entries are added as
            // given.
            foreach (var button in buttons) {
                Add(button);
            }
        }
    }
}
