using System;

namespace MVVM.CustomControls
{
    /// <summary>
    /// Carries the selected header. It may be null when the selection is cleared.
    /// </summary>
    public class TreeHeaderEventArgs : EventArgs
    {
        public TreeHeader TreeHeader { get; set; }
    }
}
