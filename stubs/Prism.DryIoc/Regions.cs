// Stand-in for the Prism.Wpf package, which the NuGet registry here does not serve: named regions
// that show one view at a time in a ContentControl, and navigation between views by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DryIoc;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IDictionary<string, Region> Regions { get; }

        void RequestNavigate(string regionName, string source);

        void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters);
    }

    public class RegionManager : IRegionManager
    {
        private static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(RegionManager), typeof(RegionManager));

        private readonly Container _container;

        public RegionManager(Container container)
        {
            _container = container;
        }

        public IDictionary<string, Region> Regions { get; } = new Dictionary<string, Region>();

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        /// <summary>
        /// Makes the ContentControl a region of the manager set on it before.
        /// </summary>
        public static void SetRegionName(DependencyObject target, string regionName)
        {
            var manager = (RegionManager)target.GetValue(RegionManagerProperty);
            manager.Regions[regionName] = new Region((ContentControl)target);
        }

        public void RequestNavigate(string regionName, string source)
        {
            RequestNavigate(regionName, source, new NavigationParameters());
        }

        /// <summary>
        /// Goes on only when the current view's view model confirms; reuses a view of that name
        /// only when its view model says it is the target, else builds a new one.
        /// </summary>
        public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
        {
            Region region = Regions[regionName];
            var context = new NavigationContext(navigationParameters);
            object current = (region.Host.Content as FrameworkElement)?.DataContext;
            Action<bool> navigate = confirmed =>
            {
                if (!confirmed)
                    return;
                (current as INavigationAware)?.OnNavigatedFrom(context);
                var view = region.Views.FirstOrDefault(v => v.GetType().Name == source
                    && (v as FrameworkElement)?.DataContext is INavigationAware aware && aware.IsNavigationTarget(context))
                    ?? _container.Resolve(source);
                region.Activate(view);
                ((view as FrameworkElement)?.DataContext as INavigationAware)?.OnNavigatedTo(context);
            };
            if (current is IConfirmNavigationRequest confirm)
                confirm.ConfirmNavigationRequest(context, navigate);
            else
                navigate(true);
        }
    }

    public class Region
    {
        public Region(ContentControl host)
        {
            Host = host;
        }

        public ContentControl Host { get; }

        public List<object> Views { get; } = new List<object>();

        /// <summary>
        /// Adds a view; the first view added is shown.
        /// </summary>
        public void Add(object view)
        {
            Views.Add(view);
            if (Host.Content == null)
                Host.Content = view;
        }

        public void Activate(object view)
        {
            if (!Views.Contains(view))
                Views.Add(view);
            Host.Content = view;
        }
    }

    public class NavigationParameters : Dictionary<string, object>
    {
        public T GetValue<T>(string key)
        {
            return TryGetValue(key, out object value) ? (T)value : default(T);
        }
    }

    public class NavigationContext
    {
        public NavigationContext(NavigationParameters parameters)
        {
            Parameters = parameters;
        }

        public NavigationParameters Parameters { get; }
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }
}
