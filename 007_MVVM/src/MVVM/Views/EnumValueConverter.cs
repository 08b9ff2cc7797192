using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MVVM.Views
{
    /// <summary>
    /// Shows the view models' enum values in the views: a VISIBILITY_TYPES value as the Visibility of the same name,
    /// any other enum value as its number (e.g. TESTS_TAB_ITEM_SELECTED as a tab index).
    /// </summary>
    public class EnumValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }
            if (targetType == typeof(Visibility))
            {
                return Enum.TryParse(value.ToString(), true, out Visibility visibility) ? visibility : Visibility.Visible;
            }
            return System.Convert.ToInt32(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
