using MVVM.CustomControls;
using System.Collections.ObjectModel;

namespace MVVM.Interfaces
{
    /// <summary>Buttons of the add/edit element window that the view model hands to its model.</summary>
    public enum ButtonType
    {
        StartAutoProcedures
    }

    /// <summary>Model of the add/edit tree element window (AddEditTreeElementViewModel): a key/value list and its buttons.</summary>
    public interface IAddEditTreeModel
    {
        ObservableCollection<Detail> DetailsList { get; set; }
        int MaxWidth { get; set; }
        string HeaderKeyName { get; set; }
        string HeaderValueName { get; set; }
        Detail SelectedItem { get; set; }
        bool IsValueIsReadOnly { get; set; }
        void Ok();
        void Close();
        void HelpButton();
        void onButtonClick(ButtonType type);
    }
}
