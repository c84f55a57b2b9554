/*
 * Completion dialog whose two buttons set DialogResult, which also closes it. Quit gives false,
 * which the generation view model treats as shut down, and Return gives true. Dragging the border
 * moves the window.
 */
using System.Windows;
using System.Windows.Input;

namespace Talbefen.Support.PBXMigrationTool.Views
{
    /// <summary>
    /// Interaction logic for PopUpDone.xaml
    /// </summary>
    public partial class PopUpDone : Window
    {
        public PopUpDone()
        {
            InitializeComponent();
        }

        private void QuitButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void ReturnButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
