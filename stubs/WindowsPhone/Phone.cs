// Stand-in for the phone: its page, frame, pivot, application bar, application service and Marketplace task.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        public ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
    }

    public class PhoneApplicationFrame : ContentControl { }

    public class Pivot : FrameworkElement
    {
        public object Title { get; set; }
        public List<object> Items { get; } = new List<object>();
        /// <summary>
        /// Setting it raises no SelectionChanged, unlike the phone's Pivot.
        /// </summary>
        public int SelectedIndex { get; set; }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public List<object> Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        public Uri IconUri { get; set; }
        public string Text { get; set; }
        public event EventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }
    }

    public enum IdleDetectionMode { Enabled, Disabled }
}

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceSearchTask
    {
        public string SearchTerms { get; set; }

        public void Show()
        {
            // Prints the terms instead of opening the Marketplace.
            Console.WriteLine("marketplace: search for \"" + SearchTerms + "\"");
        }
    }
}
