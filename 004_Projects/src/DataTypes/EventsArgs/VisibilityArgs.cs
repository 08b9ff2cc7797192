/*
 * Event arguments that carry one VISIBILITY_TYPES value.
 */
using System;
using Domain.Client;

namespace DataTypes.EventsArgs
{
    public class VisibilityArgs : EventArgs
    {
        public Enums.VISIBILITY_TYPES VisibilityType { get; set; }
    }
}
