/*
 * Event arguments that carry a Tree element together with its TreeDetails.
 */
using System;

namespace DataTypes.EventsArgs
{
    public class TreeElementArgs : EventArgs
    {
        public Domain.Client.Tree Element { get; set; }
        public Domain.Client.TreeDetails ElementDetails { get; set; }
    }
}
