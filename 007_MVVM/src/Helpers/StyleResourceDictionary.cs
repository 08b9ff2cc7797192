using System;
using System.Windows;

namespace Helpers
{
    /// <summary>The icon geometries of Styles/Styles.xaml, looked up by name (e.g. _styles["Submit"]).</summary>
    public static class StyleResourceDictionary
    {
        public static ResourceDictionary _styles;

        public static void InitStyleResourcesDictionary()
        {
            _styles = new ResourceDictionary
            {
                Source = new Uri("/MVVM;component/Styles/Styles.xaml", UriKind.RelativeOrAbsolute)
            };
        }
    }
}
