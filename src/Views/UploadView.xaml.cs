/*
 * Upload screen view that creates its own view model. The main window adds it to the region when
 * it loads.
 */
using System.Windows.Controls;
using Talbefen.Support.PBXMigrationTool.ViewModels;

namespace Talbefen.Support.PBXMigrationTool.Views
{
    /// <summary>
    /// UploadView.xaml
    /// </summary>
    public partial class UploadView : UserControl
    {
        public UploadView()
        {
            InitializeComponent();
            DataContext = new UploadViewModel();
        }
    }
}
