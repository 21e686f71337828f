/*
 * Board identity for binding: Name raises change notifications, while Id is a plain property that
 * does not.
 */
using Prism.Mvvm;

namespace LantaTix.Base.Models.UiModels
{
    public class BoardModel : BindableBase
    {
        private string _name;
        public string Id { get; set; }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }


    }
}
