/*
 * Event data that carries one SearchedItem to the event's handlers.
 */
using MVVM.CustomControls;
using System;

namespace MVVM.Event
{
    public class SearchedItemEventArgs : EventArgs
    {
        public SearchedItem SearchedItem { get; set; }
    }
}
