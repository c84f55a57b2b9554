/*
 * Generation screen view that builds its own view model, so each new view instance gets a fresh
 * one.
 */
using System.Windows.Controls;
using Talbefen.Support.PBXMigrationTool.ViewModels;

namespace Talbefen.Support.PBXMigrationTool.Views
{
    /// <summary>
    /// FileGenerateView.xaml 的交互逻辑
    /// </summary>
    public partial class FileGenerateView : UserControl
    {
        public FileGenerateView()
        {
            InitializeComponent();
            DataContext = new FileGenerateViewModel();
        }
    }
}
