// Stand-in for the phone: the Silverlight application, message box, elements and events that the page uses.
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Windows.Resources;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        public object RootVisual { get; set; }
        public List<object> ApplicationLifetimeObjects { get; } = new List<object>();

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(path.Substring(path.IndexOf("component/") + 10)))
            {
                WindowsPhone.Xaml.Load(component, stream);
            }
        }

        /// <summary>
        /// Reads a file under the program's folder; a missing resource throws here, where the phone
        /// returns null.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            return new StreamResourceInfo { Stream = File.OpenRead(Path.Combine(AppContext.BaseDirectory, uriResource.OriginalString.TrimStart('/'))) };
        }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        /// <summary>
        /// Prints instead of showing a dialog; for OK and Cancel it reads one console line and
        /// takes anything but ok as Cancel.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("message: " + (caption == "" ? "" : caption + ": ") + messageBoxText);
            if (button == MessageBoxButton.OK)
                return MessageBoxResult.OK;
            Console.WriteLine("(ok or cancel)");
            return Console.ReadLine() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { OK, Cancel }

    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class DataTemplate
    {
        internal List<string> Paths = new List<string>();
    }

    public class FrameworkElement
    {
        internal Dictionary<string, object> Names = new Dictionary<string, object>();
        internal object Parent;
        public string Name { get; set; }
        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler GotFocus;
        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonDown;

        public object FindName(string name)
        {
            return Names.GetValueOrDefault(name);
        }

        /// <summary>
        /// Raises GotFocus on every call and always returns true, even for an element that already
        /// has focus.
        /// </summary>
        public bool Focus()
        {
            GotFocus?.Invoke(this, new RoutedEventArgs());
            return true;
        }

        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());

        internal void RaiseMouseLeftButtonDown() => MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public Stream Stream { get; set; }
    }
}

namespace System.Windows.Input
{
    public enum Key { Unknown, Enter }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
        public int PlatformKeyCode { get; internal set; }
    }

    public class MouseButtonEventArgs : RoutedEventArgs { }
}

namespace System.Windows.Navigation
{
    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationEventArgs : EventArgs { }
}
