// Stand-in for the phone: the Silverlight controls, image and timer that the page and its XAML use.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class RadioButton : ContentControl
    {
        bool? isChecked = false;
        public string GroupName { get; set; }
        public event RoutedEventHandler Checked;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                if (value != true)
                    return;
                // Only siblings in the same parent Panel with an equal GroupName are cleared, and
                // they raise no Unchecked, whereas Silverlight clears a named group across the
                // whole page.
                if (Parent is Panel panel)
                    foreach (RadioButton other in panel.Children.OfType<RadioButton>().Where(r => r != this && r.GroupName == GroupName))
                        other.IsChecked = false;
                Checked?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
        public int SelectionStart { get; set; }
        public event EventHandler<KeyEventArgs> KeyDown;
        public event EventHandler<KeyEventArgs> KeyUp;

        /// <summary>
        /// Only moves SelectionStart to 0, so no text is selected, where Silverlight selects the
        /// whole text.
        /// </summary>
        public void SelectAll()
        {
            SelectionStart = 0;
        }

        internal void RaiseKey(Key key, bool down)
        {
            KeyEventArgs e = new KeyEventArgs { Key = key };
            if (down)
                KeyDown?.Invoke(this, e);
            KeyUp?.Invoke(this, e);
        }
    }

    public class ListBox : FrameworkElement
    {
        int selectedIndex = -1;
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                    return;
                selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class Image : FrameworkElement
    {
        public Media.Imaging.BitmapImage Source { get; set; }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        internal string Shown;

        public BitmapImage() { }

        public BitmapImage(Uri uriSource)
        {
            Shown = uriSource.OriginalString;
        }

        /// <summary>
        /// Records the file name of a FileStream instead of decoding an image; any other stream
        /// type throws.
        /// </summary>
        public void SetSource(Stream streamSource)
        {
            Shown = Path.GetFileName(((FileStream)streamSource).Name);
        }
    }
}

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        internal static TimeSpan Now;
        internal static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();
        internal TimeSpan Due;
        public TimeSpan Interval { get; set; }
        public bool IsEnabled => Running.Contains(this);
        public event EventHandler Tick;

        public void Start()
        {
            Due = Now + Interval;
            if (!IsEnabled)
                Running.Add(this);
        }

        public void Stop()
        {
            Running.Remove(this);
        }

        internal static void Advance(TimeSpan span)
        {
            TimeSpan end = Now + span;
            DispatcherTimer next;
            while ((next = Running.Where(t => t.Due <= end).OrderBy(t => t.Due).FirstOrDefault()) != null)
            {
                Now = next.Due;
                next.Due += next.Interval;
                next.Tick?.Invoke(next, EventArgs.Empty);
            }
            Now = end;
        }
    }
}
