/*
 * Provides a modal message and input dialog whose buttons close the window and record which
 * `MessageBoxResult` was chosen. The static `Show` methods build a dialog, pick its buttons
 * through `GetButtons`, and block in `ShowDialog` until a button, the auto-close timer or the user
 * closes it. Each button is created lazily and only once by its getter, and every button runs the
 * same `CloseCommand` with its own result as the parameter. The command stores that result and
 * maps it to `DialogResult`. When the dialog is activated, `OnActivated` restyles the template for
 * text or text-box content and stretches the buttons across the window width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using FirstFloor.ModernUI.Presentation;


namespace FirstFloor.ModernUI.Windows.Controls
{
    /// <summary>
    /// Represents a simple dialog.
    /// </summary>
    public class ModernWindowDialog : DpiAwareWindow
    {
        /// <summary>
        /// Read by `OnActivated` to show or collapse the title text and top canvas; the constructor
        /// and the initializer both leave it false, so only the `Show` methods turn it on.
        /// </summary>
        public bool IsShowTitle = false;
        /// <summary>
        /// Identifies the BackgroundContent dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundContentProperty = DependencyProperty.Register("BackgroundContent", typeof(object), typeof(ModernWindowDialog));
        /// <summary>
        /// Identifies the Buttons dependency property.
        /// </summary>
        public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register("Buttons", typeof(IEnumerable<Button>), typeof(ModernWindowDialog));

        /// <summary>
        /// Holds the one command shared by every button this class creates; it is built in the
        /// constructor before any button getter can run.
        /// </summary>
        private ICommand closeCommand;
        /// <summary>
        /// Each button field stays null until its getter first runs, then keeps that same instance
        /// for the dialog's lifetime.
        /// </summary>
        private Button okButton;
        private Button cancelButton;
        private Button yesButton;
        private Button noButton;
        private Button closeButton;
        /// <summary>
        /// Starts at the enum default, `MessageBoxResult.None`, and changes only when
        /// `CloseCommand` receives a `MessageBoxResult` parameter.
        /// </summary>
        private MessageBoxResult messageBoxResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModernWindowDialog"/> class.
        /// </summary>
        public ModernWindowDialog()
        {
            IsShowTitle = false;//设置窗体不显示标题
            this.DefaultStyleKey = typeof(ModernWindowDialog);

            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // The parameter decides the outcome: OK or Yes gives `DialogResult` true, Cancel or No
            // gives false, and any other result (the Close button sends None) gives null. A
            // parameter that is not a `MessageBoxResult` skips all of this and only closes the
            // window.
            this.closeCommand = new FirstFloor.ModernUI.Presentation.RelayCommand(o =>
            {
                if (o is MessageBoxResult)
                {
                    this.messageBoxResult = (MessageBoxResult)o;
                    if ((MessageBoxResult)o == MessageBoxResult.OK || (MessageBoxResult)o == MessageBoxResult.Yes)
                    {
                        this.DialogResult = true;
                    }
                    else if ((MessageBoxResult)o == MessageBoxResult.Cancel || (MessageBoxResult)o == MessageBoxResult.No)
                    {
                        this.DialogResult = false;
                    }
                    else
                    {
                        this.DialogResult = null;
                    }
                }
                // Close runs in every case, including the None branch, where setting
                // `DialogResult` to null does not end the modal dialog by itself.
                this.Close();
            });
            // Default button set; the `Show` methods replace it with the set chosen by
            // `GetButtons`.
            this.Buttons = new Button[] { CloseButton };

            // set owner to main window if this is not the main window
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != this)
            {
                // Parents the dialog to the main window so `CenterOwner` has a window to center
                // on; a caller-supplied owner in the `Show` methods overrides this later.
                this.Owner = System.Windows.Application.Current.MainWindow;
            }
            // `Loaded` runs once after layout, when `ActualWidth` is known; the `SizeChanged`
            // handler only writes a trace line.
            this.Loaded += ModernWindowDialog_Loaded;
            this.SizeChanged += ModernWindowDialog_SizeChanged;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            Console.WriteLine("OnContentRendered");
            base.OnContentRendered(e);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            Console.WriteLine("OnRenderSizeChanged");
            base.OnRenderSizeChanged(sizeInfo);
        }

        protected override void OnActivated(EventArgs e)
        {
            Console.WriteLine("OnActivated");
            // Looks up named parts of the window's template; the results are used only when the
            // content is a `BBCodeBlock` or a `TextBox`.
            Grid gridMain = FirstFloor.ModernUI.Windows.Controls.FindControl.GetChildObject<Grid>(this, new string[] { "GridMain" });
            Canvas canvasTopBlob = FirstFloor.ModernUI.Windows.Controls.FindControl.GetChildObject<Canvas>(this, new string[] { "CanvasTopBlob" });
            TextBlock textBlockTitle = FirstFloor.ModernUI.Windows.Controls.FindControl.GetChildObject<TextBlock>(this, new string[] { "TextBlockTitle" });
            TransitioningContentControl contentControlMain = FirstFloor.ModernUI.Windows.Controls.FindControl.GetChildObject<TransitioningContentControl>(this, new string[] { "ContentControlMain" });
            // Uses exact type comparison, so subclasses of these content types keep the default
            // template look. This block runs on every activation, not only the first one.
            if (this.Content.GetType() == typeof(BBCodeBlock) || this.Content.GetType() == typeof(TextBox))
            {
                gridMain.Background = new SolidColorBrush(Colors.White);
                // With `IsShowTitle` false, both the title text and the top canvas collapse, which
                // is why `ShowMessage` lowers `MinHeight` to 170 for an empty title.
                textBlockTitle.Visibility = canvasTopBlob.Visibility = IsShowTitle ? Visibility.Visible : Visibility.Collapsed;
                contentControlMain.Margin = new Thickness(0, 18, 0, 30);
                UpdateControl();
                if (this.Content.GetType() == typeof(TextBox))
                {
                    var textBox = this.Content as TextBox;
                    // Runs each time the window is activated, so the input text is selected again
                    // whenever the user returns to the dialog.
                    textBox.Focus();
                    textBox.Focus();
                    textBox.SelectAll();
                }
            }
            base.OnActivated(e);
        }
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            Console.WriteLine("OnContentChanged");
            base.OnContentChanged(oldContent, newContent);
        }
        /// <summary>
        /// Makes all buttons share the window width equally with no gaps. For example, a 300-wide
        /// window with OK and Cancel gives two 150-wide buttons. An empty button set skips the
        /// loop, so the division never runs.
        /// </summary>
        private void UpdateControl()
        {
            foreach (var button in Buttons)
            {
                if (button != null)
                {
                    // `Count()` enumerates `Buttons` again; because `GetButtons` yields the cached
                    // button instances, each pass sees the same objects.
                    button.Width = this.ActualWidth / (this.Buttons.Count());
                    button.Margin = new Thickness(0);
                }
            }
        }

        void ModernWindowDialog_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Console.WriteLine("ModernWindowDialog_SizeChanged" + this.ActualWidth);
        }

        void ModernWindowDialog_Loaded(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("ModernWindowDialog_Loaded" + this.ActualWidth);
            // Applies only when a Cancel button was ever created and the content's direct base
            // type is `UserControl`. In that case it clears the button row margin and restyles
            // Cancel with the `BaseButtonStyle` resource.
            if (cancelButton != null && this.Content.GetType().BaseType == typeof(UserControl))
            {
                ItemsControl itemsControlButtons = FirstFloor.ModernUI.Windows.Controls.FindControl.GetChildObject<ItemsControl>(this, new string[] { "ItemsControlButtons" });
                itemsControlButtons.Margin = new Thickness(0, 0, 0, 0);
                var style = (Style)this.FindResource("BaseButtonStyle");
                cancelButton.Style = style;
                cancelButton.FontSize = 12;
                cancelButton.Margin = new Thickness(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Every button binds to `CloseCommand` with its own result as `CommandParameter`, so
        /// clicking it, or pressing Enter or Esc on a default or cancel button, ends up in the same
        /// close logic.
        /// </summary>
        private Button CreateCloseDialogButton(string content, bool isDefault, bool isCancel, MessageBoxResult result)
        {
            var buttonStyle = (Style)this.FindResource("TransparentBackground");
            return new Button
            {
                Content = content,
                Command = this.CloseCommand,
                CommandParameter = result,
                IsDefault = isDefault,
                IsCancel = isCancel,
                MinHeight = 44,
                MinWidth = 65,
                Style = buttonStyle,
                Margin=new Thickness(4,0,0,0)
            };
        }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public ICommand CloseCommand
        {
            get { return this.closeCommand; }
        }

        /// <summary>
        /// Gets the ok button.
        /// </summary>
        public Button OkButton
        {
            get
            {
                // Created as the default button with result OK. `YesButton` and `CloseButton` are
                // also marked default, and `CancelButton` and `NoButton` are marked cancel, which
                // maps Enter and Esc to them.
                if (okButton == null)
                {
                    okButton = CreateCloseDialogButton(FirstFloor.ModernUI.Resources.Ok, true, false, MessageBoxResult.OK);
                }
                return okButton;
            }
        }

        /// <summary>
        /// Gets the cancel button.
        /// </summary>
        public Button CancelButton
        {
            get
            {
                if (cancelButton == null)
                {
                    cancelButton = CreateCloseDialogButton(FirstFloor.ModernUI.Resources.Cancel, false, true, MessageBoxResult.Cancel);
                }
                return cancelButton;
            }
        }

        /// <summary>
        /// Gets the yes button.
        /// </summary>
        public Button YesButton
        {
            get
            {
                if (yesButton == null)
                {
                    yesButton = CreateCloseDialogButton(FirstFloor.ModernUI.Resources.Yes, true, false, MessageBoxResult.Yes);
                }
                return yesButton;
            }
        }

        /// <summary>
        /// Gets the no button.
        /// </summary>
        public Button NoButton
        {
            get
            {
                if (noButton == null)
                {
                    noButton = CreateCloseDialogButton(FirstFloor.ModernUI.Resources.No, false, true, MessageBoxResult.No);
                }
                return noButton;
            }
        }

        /// <summary>
        /// Gets the close button.
        /// </summary>
        public Button CloseButton
        {
            get
            {
                if (closeButton == null)
                {
                    // Sends None, so `CloseCommand` leaves `DialogResult` null and
                    // `MessageBoxResult` reads None after closing.
                    closeButton = CreateCloseDialogButton(FirstFloor.ModernUI.Resources.Close, true, false, MessageBoxResult.None);
                }
                return closeButton;
            }
        }

        /// <summary>
        /// Gets or sets the background content.
        /// </summary>
        public object BackgroundContent
        {
            get { return this.GetValue(BackgroundContentProperty); }
            set { this.SetValue(BackgroundContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the buttons.
        /// </summary>
        public IEnumerable<Button> Buttons
        {
            // The stored value can be a lazy iterator from `GetButtons`, which is enumerated again
            // each time a reader walks it.
            get { return (IEnumerable<Button>)this.GetValue(ButtonsProperty); }
            set { this.SetValue(ButtonsProperty, value); }
        }

        /// <summary>
        /// Holds the result of the last button pressed; it stays None if the window was closed any
        /// other way.
        /// </summary>
        public MessageBoxResult MessageBoxResult
        {
            get { return this.messageBoxResult; }
        }

        /// <summary>
        /// Show message dialog
        /// </summary>
        /// <param name="text">content</param>
        /// <param name="title">title</param>
        /// <param name="button">messageboxbutton</param>
        /// <param name="isAutoClose">auto close</param>
        /// <param name="owner">owner</param>
        /// <returns>result</returns>
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button, bool isAutoClose = false, Window owner = null)
        {
            // The object initializer runs after the constructor, so `Title`, `Content` and the
            // sizes set here override the constructor's defaults.
            var dlg = new ModernWindowDialog
            {
                Title = title,
                Content = new BBCodeBlock
                {
                    BBCode = text,
                    Margin = new Thickness(0, 0, 0, 8),
                    FontSize = 25,
                    FontFamily = new FontFamily("Segoe UI"),
                    Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1BAEC5"))
                },
                MinHeight = 170,
                MinWidth = 300,
            };
            // Each dialog keeps its own flag, so a dialog opened later does not change this one.
            dlg.IsShowTitle = !string.IsNullOrWhiteSpace(title);
            // An empty or whitespace title hides the title area, so a smaller minimum height (170
            // instead of 200) is enough.
            dlg.MinHeight = dlg.IsShowTitle ? 200 : 170;
            if (owner != null)
            {
                dlg.Owner = owner;
            }
            dlg.Buttons = GetButtons(dlg, button);
            // After 2000 ms, a background thread closes the window through its `Dispatcher`,
            // because the window belongs to the UI thread. A dialog closed this way returns None.
            // Because the thread is marked background, it does not keep the process alive.
            if (isAutoClose)
            {
                new Thread(() =>
                {
                    Thread.Sleep(2000);
                    dlg.Dispatcher.Invoke(new Action(() => { dlg.Close(); }));
                })
                { IsBackground = true }.Start();

            }
            // Blocks until the window closes; only then is the stored result read.
            dlg.ShowDialog();
            return dlg.messageBoxResult;  
        }

        /// <summary>
        /// Show input control messagebox
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="value">value</param>
        /// <param name="button">Buttons</param>
        /// <param name="alterValue">return value</param>
        /// <param name="isAutoClose">auto close</param>
        /// <param name="owner">parent</param>
        /// <returns></returns>
        public static MessageBoxResult ShowMessageInput(string name, string value, MessageBoxButton button, ref string alterValue, bool isAutoClose = false, Window owner = null)
        {
            // Prefills the text box with the current `alterValue`; the edited text is copied back
            // after the dialog closes.
            var dlg = new ModernWindowDialog
            {
                Title = "",
                Content = new TextBox
                {
                    Text = alterValue,
                    Margin = new Thickness(0, 0, 0, 8),
                    FontSize = 25,
                    FontFamily = new FontFamily("Segoe UI"),
                    Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#1BAEC5"))
                },
                MinHeight = 170,
                MinWidth = 300,
            };
            if (owner != null)
            {
                dlg.Owner = owner;
            }
            // Replaces the default Close button with the set for the requested `MessageBoxButton`.
            dlg.Buttons = GetButtons(dlg, button);
            if (isAutoClose)
            {
                new Thread(() =>
                {
                    Thread.Sleep(2000);
                    dlg.Dispatcher.Invoke(new Action(() => { dlg.Close(); }));
                })
                { IsBackground = true }.Start();
            }
            dlg.ShowDialog();
            // Copies the text back on every outcome, including Cancel, No and auto-close; callers
            // must check the returned result to know whether to use it.
            TextBox textBox = dlg.Content as TextBox;
            alterValue = textBox.Text;
            return dlg.messageBoxResult;
        }

        /// <summary>
        /// Show message box
        /// </summary>
        /// <param name="text">content</param>
        /// <param name="title">title</param>
        /// <param name="button">button</param>
        /// <param name="yesContent">yes button content</param>
        /// <param name="noContent">no button content</param>
        /// <param name="ModernWindowDialog">the dialog shown</param>
        /// <param name="owner">owner</param>
        /// <returns></returns>
        public static MessageBoxResult ShowMessageWithTitle(string text, string title, MessageBoxButton button, string yesContent, string noContent, out ModernWindowDialog ModernWindowDialog, Window owner = null)
        {
            var dlg = new ModernWindowDialog
            {
                Title = title,
                Content = new BBCodeBlock
                {
                    BBCode = text,
                    Margin = new Thickness(0, 0, 0, 8)
                },
                MinHeight = 170,
                MinWidth = 300,
            };
            // Always shows the title area, whatever the title string holds.
            dlg.IsShowTitle = true;
            if (owner != null)
            {
                dlg.Owner = owner;
            }
            // Assigned before `ShowDialog`, so the caller's variable already refers to the open
            // dialog while it is still showing.
            ModernWindowDialog = dlg;
            dlg.Buttons = GetButtons(dlg, button);
            // The getters create the Yes and No buttons even when `button` does not include them.
            // In that case they are customised but never shown.
            dlg.YesButton.Content = yesContent;
            dlg.YesButton.Style = (Style)dlg.FindResource("MainBackgroundNoBorder");
            dlg.NoButton.Content = noContent;
            dlg.ShowDialog();
            return dlg.messageBoxResult;
        }

        /// <summary>
        /// Lazy iterator: nothing runs until the result is enumerated, and each enumeration calls
        /// the getters again. Those getters return the cached buttons. Any `MessageBoxButton` value
        /// outside these four yields an empty sequence.
        /// </summary>
        private static IEnumerable<Button> GetButtons(ModernWindowDialog owner, MessageBoxButton button)
        {
            if (button == MessageBoxButton.OK)
            {
                yield return owner.OkButton;
            }
            else if (button == MessageBoxButton.OKCancel)
            {
                yield return owner.OkButton;
                yield return owner.CancelButton;
            }
            else if (button == MessageBoxButton.YesNo)
            {
                // For YesNo, No comes first and Yes second, while YesNoCancel lists Yes first, so
                // the on-screen order differs between the two sets.
                yield return owner.NoButton;
                yield return owner.YesButton;
            }
            else if (button == MessageBoxButton.YesNoCancel)
            {
                yield return owner.YesButton;
                yield return owner.NoButton;
                yield return owner.CancelButton;
            }
            yield break;
        }
    }
}
