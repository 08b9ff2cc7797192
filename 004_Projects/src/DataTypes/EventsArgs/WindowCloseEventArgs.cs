/*
 * Event arguments that carry how a window was closed.
 */
using System;

namespace DataTypes.EventsArgs
{
    public class WindowCloseEventArgs : EventArgs
    {
        public Enums.WINDOW_CLOSE_TYPES Type { get; set; }
    }
}
