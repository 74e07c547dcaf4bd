/*
 * Supports radio-button style bindings. Convert is true when the bound enum value equals the
 * member named by the converter parameter, and ConvertBack turns a true check into that member.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Console_Configuration_Tool.Converters
{
    public class EnumBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value.GetType() throws NullReferenceException when value is null. A number cast to
            // the enum but not defined in it yields UnsetValue.
            var paramString = parameter as string;
            if (paramString == null)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            else if (!Enum.IsDefined(value.GetType(), value))
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }
            else
            {
                // Enum.Parse throws ArgumentException when the parameter names no member of the
                // enum.
                return Enum.Parse(value.GetType(), paramString).Equals(value);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var paramString = parameter as string;
            // The cast throws when value is null or is not a bool.
            var boolValue = (bool)value;
            // An unchecked button leaves the source alone: the button checked instead sets it.
            if (boolValue != true)
                return Binding.DoNothing;
            // A missing parameter returns the enum value 0, because Enum.Parse accepts the numeric
            // string 0 even when no member has that value. A non-enum target type, such as a
            // nullable enum, makes Parse throw, and UnsetValue is returned.
            if (paramString == null)
            {
                try
                {
                    return Enum.Parse(targetType, "0");
                }
                catch (Exception)
                {
                    return System.Windows.DependencyProperty.UnsetValue;
                }
                
            }
            else
            {
                return Enum.Parse(targetType, paramString);
            }
  
        }
    }
}
