// Stand-in for the Prism.DryIoc package, which the NuGet registry here does not serve: the start
// that creates the container, lets the application register its views and shows its shell.
using System.Windows;
using Prism.Ioc;
using Prism.Regions;

namespace Prism.DryIoc
{
    public abstract class PrismApplication : Application
    {
        protected IContainerProvider Container { get; private set; }

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new global::DryIoc.Container();
            container.RegisterInstance<IRegionManager>(new RegionManager(container));
            Container = container;
            RegisterTypes(container);
            MainWindow = CreateShell();
            MainWindow.Show();
        }
    }
}
