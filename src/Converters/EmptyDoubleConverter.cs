/*
 * Shows an int of 0, or null, as empty text, and turns text back into an int, with empty text
 * becoming 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Console_Configuration_Tool.Converters
{
    public class EmptyDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing with (int) throws InvalidCastException for any boxed type other than int,
            // including double.
            if (value == null || (int)value == 0)
                return "";
            else
                return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-empty text goes to Int32.Parse, which throws FormatException for text like 12a.
            if (string.IsNullOrEmpty(value as String))
                return 0;
            else
                return Int32.Parse(value.ToString());
        }
    }
}
