using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// A text block that shows BBCode: [b], [i] and [u], nested too, give bold, italic and
    /// underlined text; all other text is shown as it is.
    /// </summary>
    public class BBCodeBlock : TextBlock
    {
        /// <summary>
        /// Identifies the BBCode dependency property.
        /// </summary>
        public static readonly DependencyProperty BBCodeProperty = DependencyProperty.Register("BBCode", typeof(string), typeof(BBCodeBlock), new PropertyMetadata(OnBBCodeChanged));

        /// <summary>
        /// Gets or sets the BBCode shown.
        /// </summary>
        public string BBCode
        {
            get { return (string)GetValue(BBCodeProperty); }
            set { SetValue(BBCodeProperty, value); }
        }

        private static void OnBBCodeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var block = (BBCodeBlock)o;
            block.Inlines.Clear();
            // open[0], [1] and [2] count the open [b], [i] and [u] tags.
            var open = new int[3];
            foreach (var piece in Regex.Split((string)e.NewValue ?? string.Empty, @"(\[/?[biu]\])"))
            {
                var tag = Regex.Match(piece, @"^\[(/?)([biu])\]$");
                var index = tag.Success ? "biu".IndexOf(tag.Groups[2].Value) : -1;
                if (index >= 0 && tag.Groups[1].Length == 0)
                {
                    open[index]++;
                }
                else if (index >= 0 && open[index] > 0)
                {
                    open[index]--;
                }
                else if (piece.Length > 0)
                {
                    var run = new Run(piece);
                    if (open[0] > 0) run.FontWeight = FontWeights.Bold;
                    if (open[1] > 0) run.FontStyle = FontStyles.Italic;
                    if (open[2] > 0) run.TextDecorations = System.Windows.TextDecorations.Underline;
                    block.Inlines.Add(run);
                }
            }
        }
    }
}
