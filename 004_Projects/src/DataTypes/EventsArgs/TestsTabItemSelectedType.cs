/*
 * Event arguments that carry which tests tab is selected.
 */
using System;

namespace DataTypes.EventsArgs
{
    public class TestsTabItemSelectedArgs : EventArgs
    {
        public Enums.TESTS_TAB_ITEM_SELECTED TestsTabItemSelected { get; set; }
    }
}
