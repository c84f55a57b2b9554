/*
 * Boots the Prism application with DryIoc. It resolves the main window as the shell and registers
 * the upload and file-generation views so they can be reached by name.
 */
using DryIoc;
using Prism.Ioc;
using System.Windows;
using Talbefen.Support.PBXMigrationTool.Views;
using Prism.DryIoc;
using Prism.Regions;

namespace Talbefen.Support.PBXMigrationTool
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Set once in CreateShell. View models navigate through it, so it is null until the shell
        /// exists.
        /// </summary>
        public static MainView MainViewInstance { get; private set; }

        protected override Window CreateShell()
        {
            MainViewInstance = Container.Resolve<MainView>();
            return MainViewInstance;
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<UploadView>();
            containerRegistry.RegisterForNavigation<FileGenerateView>();
        }

    }

}
