/*
 * Event arguments that carry one TREE_TYPES value.
 */
using System;

namespace DataTypes.EventsArgs
{
    public class TreeTypesArgs :EventArgs
    {
        public Enums.TREE_TYPES Type { get; set; }
    }
}
