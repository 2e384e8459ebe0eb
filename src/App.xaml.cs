/*
 * Loads the application's XAML, then makes a phone frame the root visual that pages are shown in.
 */
using System.Windows;
using Microsoft.Phone.Controls;

namespace MyMusicSearch
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            RootVisual = new PhoneApplicationFrame();
        }
    }
}
