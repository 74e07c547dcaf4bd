/*
 * Starts the application as a single instance and gives every TextBox select-all behaviour.
 * OnStartup claims a named mutex. A second copy logs a warning and shuts down before the main
 * window's StartupUri is assigned, so no window opens. The first copy registers class-wide TextBox
 * handlers so that a click, tab or double-click into a box selects its whole text. App_Exit logs
 * the exit code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NLog;

namespace Console_Configuration_Tool
{
    public partial class App : Application
    {
        /// <summary>
        /// Static so the mutex stays referenced while the process runs; other instances collide on
        /// its name.
        /// </summary>
        private static System.Threading.Mutex _mutex = null;

        private readonly ILogger logger = LogManager.GetCurrentClassLogger();

        protected override void OnStartup(StartupEventArgs e)
        {
            bool createNew;

            _mutex = new System.Threading.Mutex(initiallyOwned: true, name: "Console Configuration Tool",createdNew: out createNew);

            if (!createNew)
            {
                logger.Warn("Another instance of this application is already running... shutting down");
                Application.Current.Shutdown();
                return;
            } 

            StartupUri = new System.Uri("/Views/MainWindow.xaml", System.UriKind.Relative);
            // Focusing on the first click and then swallowing it keeps the mouse-down from
            // collapsing the selection that the focus handler has just made.
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SelectivelyIgnoreMouseButton));
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotKeyboardFocusEvent, new RoutedEventHandler(SelectAllText));
            EventManager.RegisterClassHandler(typeof(TextBox), TextBox.MouseDoubleClickEvent, new RoutedEventHandler(SelectAllText));
            base.OnStartup(e);
        }

        private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // Find the TextBox
            DependencyObject parent = e.OriginalSource as UIElement;
            while (parent != null && !(parent is TextBox))
                parent = VisualTreeHelper.GetParent(parent);

            if (parent != null)
            {
                var textBox = (TextBox)parent;
                // Once the box has focus, clicks pass through so the caret can be placed normally.
                if (!textBox.IsKeyboardFocusWithin)
                {
                    // If the text box is not yet focused, give it the focus and
                    // stop further processing of this click event.
                    textBox.Focus();
                    e.Handled = true;
                }
            }
        }

        private void SelectAllText(object sender, RoutedEventArgs e)
        {
            var textBox = e.OriginalSource as TextBox;
            if (textBox != null)
                textBox.SelectAll();
        }
        
        private void App_Exit(object sender, ExitEventArgs e)
        {
            logger.Info("Application exited with code = {0}", e.ApplicationExitCode);
        }
    }
}
