/*
 * A bindable model of one menu panel: a title, a list of buttons, a list of small buttons,
 * visibility, a border thickness string and a flag for secondary buttons. Both titled constructors
 * set the border to "0,0,2,0". The parameterless constructor leaves the title and border null. No
 * constructor sets IsVisable, so it starts false.
 */
using System.Collections.ObjectModel;
using Helpers;

namespace MVVM.CustomControl
{
    public class CustomMenuPanel : ObservableObject
    {
        /// <summary>
        /// Both lists are created along with the panel, so they are empty rather than null until a
        /// caller replaces them.
        /// </summary>
        public ObservableCollection<CustomMenuButton> ButtonList { get; set; } = new ObservableCollection<CustomMenuButton>();

        public ObservableCollection<CustomMenuButton> SmallButtonList { get; set; } = new ObservableCollection<CustomMenuButton>();

        private bool _isVisable;


        private string _borderThickness;
        private bool isSecondaryButtonsEnabled;

        public CustomMenuPanel()
        {

        }

        public CustomMenuPanel(string title)
        {
            PanelTitle = title;
            IsSecondaryButtonsEnabled = false;
            BorderThickness = "0,0,2,0";
        }

        public CustomMenuPanel(string title, bool isSecondaryItemsEnabled)
        {
            PanelTitle = title;
            IsSecondaryButtonsEnabled = isSecondaryItemsEnabled;
            BorderThickness = "0,0,2,0";
        }

        public bool IsVisable
        {
            get => _isVisable;
            set
            {
                SetProperty(ref _isVisable, value);
            }
        }

        public string BorderThickness
        {
            get => _borderThickness;
            set
            {
                SetProperty(ref _borderThickness, value);
            }
        }

        /// <summary>
        /// A plain auto-property: unlike its neighbours, it is not written through SetProperty.
        /// </summary>
        public string PanelTitle { get; set; }

        public bool IsSecondaryButtonsEnabled
        {
            get => isSecondaryButtonsEnabled;
            set { SetProperty(ref isSecondaryButtonsEnabled, value); }
        }

    }
}
