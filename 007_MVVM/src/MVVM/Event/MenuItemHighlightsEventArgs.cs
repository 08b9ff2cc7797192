/*
 * Carries a tree view type and an element sort type with a menu highlight event.
 */
using DataTypes;
using DataTypes.Enums;
using MVVM.CustomControls;
using System;

namespace MVVM.Event
{
    public class MenuItemHighlightsEventArgs : EventArgs
    {
        public TREE_VIEW_TYPES TreeViewType { get; set; }
        public SORT_TREE_ELEMENTS_TYPE SortTreeElementsType { get; set; }

    }
}
