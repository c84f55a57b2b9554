/*
 * Warning dialog shown when a folder has no valid files. Its button sets DialogResult to true,
 * which closes it, and dragging the border moves the window.
 */
using System.Windows;
using System.Windows.Input;

namespace Talbefen.Support.PBXMigrationTool.Views
{
    /// <summary>
    /// Interaction logic for PopUpWanring.xaml
    /// </summary>
    public partial class PopUpWanring : Window
    {
        public PopUpWanring()
        {
            InitializeComponent();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
