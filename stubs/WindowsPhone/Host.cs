// Stand-in for the phone itself: starts the app on its page, takes the user's commands and prints the screen as text.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;

namespace WindowsPhone
{
    public static class Host
    {
        static PhoneApplicationPage page;

        internal static string StartPage => "/" + XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml")).Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;

        public static void Run(Application app, string[] args)
        {
            DispatcherTimer.Now = TimeSpan.Zero;
            DispatcherTimer.Running.Clear();
            MediaPlayer.Reset();
            IsolatedStorageSettings.Reset();
            // The theme resource comes from PHONE_THEME, where light gives Visible, instead of
            // from the phone's theme setting.
            app.Resources["PhoneLightThemeVisibility"] = Environment.GetEnvironmentVariable("PHONE_THEME") == "light" ? Visibility.Visible : Visibility.Collapsed;
            string[] uri = (args.Length > 0 ? args[0] : StartPage).Split('?', 2);
            using (Stream xaml = app.GetType().Assembly.GetManifestResourceStream(uri[0].TrimStart('/')))
            {
                string type = (string)XElement.Load(xaml).Attribute(Xaml.X + "Class");
                page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType().Assembly.GetType(type));
            }
            ((PhoneApplicationFrame)app.RootVisual).Content = page;
            foreach (string[] pair in uri.Skip(1).SelectMany(q => q.Split('&')).Select(p => p.Split('=', 2)))
                page.NavigationContext.QueryString[Uri.UnescapeDataString(pair[0])] = Uri.UnescapeDataString(pair[1]);
            // The first navigation runs as a return to the page does.
            string line = "back";
            do
            {
                try
                {
                    Do(line.Split(' ', 3));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + ex.Message);
                }
                Print();
            }
            while ((line = Console.ReadLine()) != null && line != "quit");
        }

        static void Do(string[] w)
        {
            object target = w.Length > 1 ? page.FindName(w[1]) : null;
            switch (w[0])
            {
                case "back":
                    page.OnNavigatedTo(new NavigationEventArgs());
                    page.RaiseLoaded();
                    break;
                case "tap":
                    if (target is Button button)
                        button.RaiseClick();
                    else if (target is RadioButton radio)
                        radio.IsChecked = true;
                    else if (target is TextBox box)
                        box.Focus();
                    else if (target is ApplicationBarIconButton barButton)
                        barButton.RaiseClick();
                    else
                        ((FrameworkElement)target).RaiseMouseLeftButtonDown();
                    break;
                case "type":
                    TextBox textBox = (TextBox)target;
                    textBox.Focus();
                    textBox.Text = w.Length > 2 ? w[2] : "";
                    // The whole text arrives at once with one KeyUp of Key.Unknown and no KeyDown,
                    // where the phone raises both for each key.
                    textBox.RaiseKey(Key.Unknown, false);
                    break;
                case "key":
                    ((TextBox)target).RaiseKey(Enum.Parse<Key>(w[2]), true);
                    break;
                case "select":
                    if (target is ListBox list)
                        list.SelectedIndex = int.Parse(w[2]);
                    else
                        ((Pivot)target).SelectedIndex = int.Parse(w[2]);
                    break;
                case "wait":
                    // Only moves the timers' virtual clock; nothing runs in real time.
                    DispatcherTimer.Advance(TimeSpan.FromSeconds(double.Parse(w[1], CultureInfo.InvariantCulture)));
                    break;
                default:
                    Console.WriteLine("commands: tap NAME, type NAME TEXT, key NAME KEY, select NAME N, wait SECONDS, back, quit");
                    break;
            }
        }

        static void Print()
        {
            Print(page.Content);
            Console.WriteLine("appbar: " + string.Join(", ", page.ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().Select(b => b.Text + " <" + Path.GetFileName(b.IconUri.OriginalString) + ">")));
            Console.WriteLine("status: " + MediaPlayer.State + " " + MediaPlayer.Queue.ActiveSong?.Name + " | idle detection " + PhoneApplicationService.Current.ApplicationIdleDetectionMode);
        }

        static void Print(object e)
        {
            string name = "  " + (e as FrameworkElement)?.Name + ": ";
            switch (e)
            {
                case Pivot pivot:
                    Console.WriteLine("== " + pivot.Title + ": " + string.Join(" ", pivot.Items.Cast<PivotItem>().Select((p, i) => i == pivot.SelectedIndex ? "[" + p.Header + "]" : p.Header)));
                    Print(((PivotItem)pivot.Items[pivot.SelectedIndex]).Content);
                    break;
                case Panel panel:
                    panel.Children.ForEach(Print);
                    break;
                case TextBlock text:
                    Console.WriteLine(name + text.Text);
                    break;
                case TextBox box:
                    Console.WriteLine(name + "[" + box.Text + "]");
                    break;
                case Button button:
                    Console.WriteLine(name + "(" + button.Content + ")");
                    break;
                case RadioButton radio:
                    Console.WriteLine(name + (radio.IsChecked == true ? "(o) " : "( ) ") + radio.Content);
                    break;
                case Image image:
                    Console.WriteLine(name + "<" + image.Source?.Shown + ">");
                    break;
                case ListBox list:
                    int row = 0;
                    foreach (object item in list.ItemsSource ?? new object[0])
                        Console.WriteLine("  " + list.Name + "[" + row++ + "]: " + string.Join(" - ", list.ItemTemplate.Paths.Select(path => path.Split('.').Aggregate(item, (v, p) => v?.GetType().GetProperty(p)?.GetValue(v)))));
                    break;
            }
        }
    }
}
