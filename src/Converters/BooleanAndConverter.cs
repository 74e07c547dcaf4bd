/*
 * Combines several bound values into one boolean that is true only when every convertible value
 * converts to true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Console_Configuration_Tool.Converters
{
    public class BooleanAndConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not IConvertible, such as null or DependencyProperty.UnsetValue, are
            // skipped, so an empty or fully skipped set yields true. A string other than true or
            // false throws FormatException.
            return values.OfType<IConvertible>().All(System.Convert.ToBoolean);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
