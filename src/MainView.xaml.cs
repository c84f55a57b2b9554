/*
 * Hosts the app's single navigation region in the main window. The constructor attaches the
 * content control to the region manager under the name MainRegion, and the Loaded handler places
 * the upload view there first. Later screen changes go through DoNavigate, which view models reach
 * through the static shell instance on App.
 */
using DryIoc;
using Prism.Ioc;
using Prism.Regions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Talbefen.Support.PBXMigrationTool.Models;
using Talbefen.Support.PBXMigrationTool.Views;

namespace Talbefen.Support.PBXMigrationTool
{
    public partial class MainView : Window
    {
        private IContainer _container;
        private IRegionManager _regionManager;
        public MainView(IContainer container)
        {
            InitializeComponent();
            _container = container;
            _regionManager = _container.Resolve<IRegionManager>();
            // The region must be attached here, before Loaded runs, because MainViewLoaded looks
            // it up by name.
            RegionManager.SetRegionManager(mainContent, _regionManager);
            RegionManager.SetRegionName(mainContent, "MainRegion");
            Loaded += MainViewLoaded;
        }


        private void MainViewLoaded(object sender, RoutedEventArgs e)
        {
            var child = _container.Resolve<UploadView>();
            _regionManager.Regions["MainRegion"].Add(child);
        }

        private void CloseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging the border moves the window.
            this.DragMove();
        }

        public void DoNavigate(string path, string otherpbx, string talbefenpbx, List<ValidFilePathModel> validFilePaths)
        {
            // These keys must match the names FileGenerateViewModel reads in OnNavigatedTo.
            NavigationParameters parameters = new NavigationParameters
            {
                { "validfiles", validFilePaths },
                { "otherpbx", otherpbx },
                { "talbefenpbx", talbefenpbx }
            };
            _regionManager.RequestNavigate("MainRegion", path, parameters);
        }
        public void DoNavigate(string path)
        {
            _regionManager.RequestNavigate("MainRegion", path);
        }
    }
}
