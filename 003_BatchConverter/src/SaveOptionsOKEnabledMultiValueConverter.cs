/*
 * Holds two WPF converters for the save options dialog. The multi-value converter turns four bound
 * values into the OK button's enabled state. InverseBooleanConverter negates a nullable boolean in
 * both directions.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace BatchConverter
{
    public class SaveOptionsOKEnabledMultiValueConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // Expects values in this order: a bool? flag, a folder path, a second bool? flag, and
            // a name string. A flag that is not a bool, such as null, disables OK.
            bool? exportToDifferentFolder = values[0] as bool?;
            if (!exportToDifferentFolder.HasValue)
            {
                return false;
            }
            // A folder path is required only when the first flag is false. It must be non-empty
            // and must exist on disk at the moment of conversion. When the flag is true, values[1]
            // is ignored.
            if (exportToDifferentFolder == false)
            {
                string path = values[1] as string;
                if (path == null || path == "")
                {
                    return false;
                }
                if (Directory.Exists(path) == false)
                {
                    return false;
                }
            }

            bool? renameOutFiles = values[2] as bool?;
            if (!renameOutFiles.HasValue)
            {
                return false;
            }
            // For example, {true, null, false, "x"} yields true, while {true, null, false, ""}
            // yields false.
            if (renameOutFiles == false)
            {
                string newName = values[3] as string;
                if (newName == null || newName == "")
                {
                    return false;
                }
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(bool?), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The binding target must be declared as bool?, otherwise the converter throws.
            if (targetType != typeof(bool?))
            {
                throw new InvalidOperationException("The target must be a nullable boolean");
            }

            bool? val = (bool?)value;

            // A null value counts as not false, so null gives false, false gives true and true
            // gives false.
            return val.HasValue && !val.Value;
        }

        public object ConvertBack(object value, Type targetType, Object parameter, CultureInfo culture)
        {
            bool? val = value as bool?;

            // Null passes back unchanged, and any other bool is negated.
            return (!val.HasValue) ? null : (bool?)(!val.Value);
        }
    }
}
