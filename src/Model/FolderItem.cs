/*
 * Holds a bindable folder entry with a name, a selection flag, a button-state rank and a loading
 * flag. The constructor starts it unselected, not loading and in the Normal state; Name starts
 * null.
 */
using Norbezo.ViewModels;

namespace MediaView.Model
{
    public class FolderItem : BaseViewModel
    {
        #region FIELDS
        private string _name;
        private bool _isSelected;
        private EButtonState _rank;
        private bool _onLoading;
        #endregion

        #region PROPERTIES
        public FolderItem()
        {
            IsSelected = false;
            OnLoading = false;
            Rank = EButtonState.Normal;
        }

        /// <summary>
        /// Each setter raises the change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public string Name { get => _name; set { _name = value; OnPropertyChanged("Name"); } }
        public bool IsSelected { get => _isSelected; set { _isSelected = value; OnPropertyChanged("IsSelected"); } }
        public EButtonState Rank { get => _rank; set { _rank = value; OnPropertyChanged("Rank"); } }
        public bool OnLoading { get => _onLoading; set { _onLoading = value; OnPropertyChanged("OnLoading"); } }
        #endregion
    }
}
