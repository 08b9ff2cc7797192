using DataTypes.Enums;
using MVVM.CustomControls;
using MVVM.Dictionary;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace MVVM.Models
{
    /// <summary>The attributes an element of a tree type carries, empty, named as the element editor shows them.</summary>
    public static class TreeDetailsProvider
    {
        public static ObservableCollection<Detail> InitAttributes(TREE_TYPES type)
        {
            Type keys = type == TREE_TYPES.Device ? typeof(TREE_DETAILS_DEVICE_TYPES)
                : type == TREE_TYPES.Localization ? typeof(TREE_DETAILS_LOCALIZATION_TYPES) : typeof(TREE_DETAILS_CLIENT_TYPES);
            return new ObservableCollection<Detail>(Enum.GetNames(keys).Where(x => x != "Default")
                .Select(x => new Detail { Key = TreeDetailsDictionary.GetTreeDetailName((int)type, x), Value = string.Empty }));
        }
    }
}
