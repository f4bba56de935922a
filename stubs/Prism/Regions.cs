/*
 * Stand-in for Prism 5 (Microsoft.Practices.Prism.Regions), which is not served: named regions that
 * XAML declares with prism:RegionManager.RegionName on a ContentControl, and navigation that shows a
 * view, resolved from the service locator by its contract name, in a region.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Practices.ServiceLocation;

[assembly: XmlnsDefinition("http://www.codeplex.com/prism", "Microsoft.Practices.Prism.Regions")]

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegion
    {
        string Name { get; }
        object GetView(string viewName);
        void Add(object view, string viewName);
        void Activate(object view);
    }

    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }
        bool ContainsRegionWithName(string regionName);
        void Add(IRegion region);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
        void RequestNavigate(string regionName, string source);
    }

    public class Region : IRegion
    {
        private readonly Dictionary<string, object> views = new Dictionary<string, object>();
        private readonly Action<object> show;

        public Region(string name, Action<object> show)
        {
            Name = name;
            this.show = show;
        }

        public string Name { get; private set; }

        public object ActiveView { get; private set; }

        public object GetView(string viewName)
        {
            object view;
            return views.TryGetValue(viewName, out view) ? view : null;
        }

        public void Add(object view, string viewName)
        {
            // A view under an existing name replaces the old one, where Prism 5 throws
            // InvalidOperationException.
            views[viewName] = view;
        }

        public void Activate(object view)
        {
            // Any object is shown, even one never added, where Prism 5 throws ArgumentException
            // for a view that is not in the region.
            ActiveView = view;
            if (show != null)
                show(view);
        }
    }

    public class RegionCollection : IRegionCollection
    {
        private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

        public event Action<IRegion> RegionAdded;

        public IRegion this[string regionName]
        {
            get
            {
                IRegion region;
                // A missing name gives null here, unlike Prism 5, whose indexer throws
                // KeyNotFoundException.
                return regions.TryGetValue(regionName, out region) ? region : null;
            }
        }

        public bool ContainsRegionWithName(string regionName)
        {
            return regions.ContainsKey(regionName);
        }

        public void Add(IRegion region)
        {
            // A second region of the same name replaces the first, where Prism 5 throws
            // ArgumentException.
            regions[region.Name] = region;
            if (RegionAdded != null)
                RegionAdded(region);
        }
    }

    /// <summary>
    /// The program's region manager. Regions declared in XAML register in one collection shared by
    /// the whole program; a navigation to a region that is not there yet runs when it registers.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        private static readonly RegionCollection SharedRegions = new RegionCollection();
        private static readonly Dictionary<string, string> PendingNavigations = new Dictionary<string, string>();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        static RegionManager()
        {
            SharedRegions.RegionAdded += region =>
            {
                string source;
                if (PendingNavigations.TryGetValue(region.Name, out source))
                {
                    PendingNavigations.Remove(region.Name);
                    Navigate(region, source);
                }
            };
        }

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        private static void OnRegionNameChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var name = e.NewValue as string;
            var control = element as ContentControl;
            // Only a ContentControl becomes a region here, and it registers at once; Prism 5 also
            // adapts ItemsControl and Selector.
            if (string.IsNullOrEmpty(name) || control == null)
                return;
            SharedRegions.Add(new Region(name, view => control.Content = view));
        }

        public IRegionCollection Regions
        {
            get { return SharedRegions; }
        }

        public void RequestNavigate(string regionName, string source)
        {
            var region = SharedRegions[regionName];
            if (region == null)
                PendingNavigations[regionName] = source;
            else
                Navigate(region, source);
        }

        private static void Navigate(IRegion region, string source)
        {
            var viewName = source.TrimStart('/');
            var view = region.GetView(viewName);
            if (view == null)
            {
                view = ServiceLocator.Current.GetInstance<object>(viewName);
                region.Add(view, viewName);
            }
            region.Activate(view);
        }
    }
}
