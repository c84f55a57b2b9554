/*
 * Backs the generation screen. It receives the chosen PBX pair and the validated files as
 * navigation parameters and lists their paths. Its command runs ExcelHelper.DoGenerate on them,
 * then a done dialog decides whether the app shuts down or returns to the upload screen.
 * Navigation away is always confirmed.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Talbefen.Support.PBXMigrationTool.Base;
using Talbefen.Support.PBXMigrationTool.Models;
using Talbefen.Support.PBXMigrationTool.Views;

namespace Talbefen.Support.PBXMigrationTool.ViewModels
{
    public class FileGenerateViewModel : BindableBase,IConfirmNavigationRequest, INavigationAware
    {
        private ObservableCollection<string> _filepaths;
        public DelegateCommand GenerateCommand { get; private set; }

        public ObservableCollection<string> Filepaths
        {
            get { return _filepaths; }
            set { SetProperty(ref _filepaths, value); }
        }


        public FileGenerateViewModel()
        {
            GenerateCommand = new DelegateCommand(DoExecuteGenerate);
            Filepaths = new ObservableCollection<string>();
        }
        string selectedOtherPBX = string.Empty;
        string selectedTalbefenPBX = string.Empty;
        List<ValidFilePathModel> validFilePaths = new List<ValidFilePathModel>();
        private void DoExecuteGenerate()
        {
            // Uses the values stored by OnNavigatedTo. If no navigation has happened, both PBX
            // names are empty and the file list is empty.
            ExcelHelper.DoGenerate(selectedOtherPBX, selectedTalbefenPBX, validFilePaths);
            bool? res = new PopUpDone().ShowDialog();
            // Quit sets DialogResult to false, which shuts the app down. Any other result returns
            // to the upload screen.
            if (res == false)
            {
                System.Windows.Application.Current.Shutdown();
                return;
            }
            App.MainViewInstance.DoNavigate("UploadView");
        }

        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            continuationCallback(true);
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            validFilePaths = navigationContext.Parameters.GetValue<List<ValidFilePathModel>>("validfiles");
            selectedOtherPBX = navigationContext.Parameters.GetValue<string>("otherpbx");
            selectedTalbefenPBX = navigationContext.Parameters.GetValue<string>("talbefenpbx");
            // Paths are added to the existing collection. Because IsNavigationTarget returns
            // false, each visit gets a fresh view and view model, so paths from earlier visits do
            // not pile up.
            foreach (var item in validFilePaths)
            {
                Filepaths.Add(item.filepath);
            }
        }

        /// <summary>
        /// Returning false makes Prism create a new view for every navigation instead of reusing an
        /// existing one.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            
        }
    }
}
