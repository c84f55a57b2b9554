/*
 * Backs the upload screen, where the user chooses a source PBX and a target PBX and then a folder.
 * ExcelHelper filters the folder's files for the chosen source type. If any files pass, the shell
 * navigates to the generation view with the PBX pair and those files; otherwise a warning dialog
 * is shown.
 */
using DryIoc;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using Talbefen.Support.PBXMigrationTool.Base;
using Talbefen.Support.PBXMigrationTool.Models;
using Talbefen.Support.PBXMigrationTool.Views;

namespace Talbefen.Support.PBXMigrationTool.ViewModels
{
    public class UploadViewModel : BindableBase
    {
        private ObservableCollection<string> _TalbefenPBXList;
        private ObservableCollection<string> _OtherPBX;
        private string _SelectedTalbefenPBX;
        private string _SelectedOtherPBX;
        public ObservableCollection<string> TalbefenPBXList
        {
            get { return _TalbefenPBXList; }
            set { SetProperty(ref _TalbefenPBXList, value); }
        }
        public ObservableCollection<string> OtherPBX
        {
            get { return _OtherPBX; }
            set { SetProperty(ref _OtherPBX, value); }
        }
        public DelegateCommand SelectFolderCommand { get; private set; }

        public string SelectedTalbefenPBX
        {
            get { return _SelectedTalbefenPBX; }
            set { SetProperty(ref _SelectedTalbefenPBX, value); }
        }
        public string SelectedOtherPBX
        {
            get { return _SelectedOtherPBX; }
            set { SetProperty(ref _SelectedOtherPBX, value); }
        }

        public UploadFileModel uploadFileModel { get; set; }


        public UploadViewModel()
        {
            // Target choices. The first entry is also the default selection set below.
            TalbefenPBXList = new ObservableCollection<string>() { "PAE/PSE", "PCE" };
            // Source choices. PAE/PSE appears in both lists, which is why ExecuteSelectFolder
            // compares the two selections.
            OtherPBX = new ObservableCollection<string>() { "3CX", "Freepbx", "GrandStream" ,"SCE", "SAE/K2", "PAE/PSE" };
            SelectedTalbefenPBX = "PAE/PSE";
            SelectedOtherPBX = "3CX";
            SelectFolderCommand = new DelegateCommand(ExecuteSelectFolder);
            uploadFileModel = new UploadFileModel();
        }

        private void ExecuteSelectFolder()
        {
            // Choosing the same product on both sides, for example PAE/PSE to PAE/PSE, does
            // nothing and gives no message.
            if (SelectedOtherPBX != SelectedTalbefenPBX)
            {
                try
                {
                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Only files directly in the chosen folder are listed, not those in
                        // subfolders.
                        string[] fiels = Directory.GetFiles(folderBrowserDialog.SelectedPath);
                        var validExcels = ExcelHelper.SearchValidExcelFiles(fiels, SelectedOtherPBX);
                        // An empty result shows the warning and keeps the user on this screen.
                        if (validExcels.Count == 0)
                        {
                            new PopUpWanring().ShowDialog();
                            return;
                        }
                        App.MainViewInstance.DoNavigate("FileGenerateView", SelectedOtherPBX, SelectedTalbefenPBX, validExcels);
                    }
                }
                catch (Exception ex)
                {
                    // An error from listing, filtering or navigating is shown in a message box
                    // instead of propagating.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }
    }
}
