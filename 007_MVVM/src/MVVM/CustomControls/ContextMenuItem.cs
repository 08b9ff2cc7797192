/*
 * A context menu entry with header text and a command; only Visibility is stored through the
 * inherited SetProperty, while Header and Command are plain properties.
 */
using Helpers;
using System.Windows.Input;

namespace MVVM.CustomControls
{
    public class ContextMenuItem : ObservableObject
    {
        public string   Header { get; set; }        
        public ICommand  Command { get; set; }        

        private bool    _visibility;
        public bool     Visibility
        {
            get { return _visibility; }
            set { SetProperty(ref _visibility, value); }
        }
    }
}
