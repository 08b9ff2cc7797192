/*
 * A node of a tree wrapping a Domain.Client Tree, with a display name, selected and expanded
 * flags, an icon as a Geometry or a string, and links to its parent and children. Every property
 * except RefreshTreeFlag is stored through SetProperty.
 */
using Domain.Client;
using Helpers;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace MVVM.CustomControls
{
    public class TreeExtended : ObservableObject
    {
        public bool RefreshTreeFlag { get; set; }
        private string _viewedName;
        public string ViewedName
        {
            get { return _viewedName; }
            set { SetProperty(ref _viewedName, value); }

        }
        private Tree _element;
        public Tree Element
        {
            get { return _element; }
            set { SetProperty(ref _element, value); }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        /// <summary>
        /// Children starts null, so callers must assign a collection before adding nodes; nothing
        /// here sets a child's Parent when it is added, so the caller has to keep both links in
        /// step.
        /// </summary>
        private ObservableCollection<TreeExtended> _children;

        public ObservableCollection<TreeExtended> Children
        {
            get { return _children; }
            set { SetProperty(ref _children, value); }
        }

        private TreeExtended _parent;
        public TreeExtended Parent
        {
            get => _parent;
            set => SetProperty(ref _parent, value);
        }

        private Geometry _geometryIcon;
        public Geometry GeometryIcon
        {
            get => _geometryIcon;
            set => SetProperty(ref _geometryIcon, value);
        }

        private string _icon;
        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

    }
}
