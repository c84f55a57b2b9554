/*
 * Empty bindable model that the upload view model creates and exposes.
 */
using Prism.Mvvm;

namespace Talbefen.Support.PBXMigrationTool.Models
{
    public class UploadFileModel : BindableBase
    {
        public UploadFileModel()
        {
        }
    }
}
