/*
 * Maps an ItemType to an opaque fill brush for XAML bindings. Images, videos and PDFs each get
 * their own colour, and every other type shares a fourth. Only the one-way direction is supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using MediaView.Model;

namespace MediaView.Converter
{
    internal class ItemTypeToColorConverter : MarkupExtension, IValueConverter
    {
        public static ItemTypeToColorConverter Instance { get; } = new ItemTypeToColorConverter();

        private ItemTypeToColorConverter()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing means a null or non-ItemType value throws here. A new brush is parsed and
            // built on every call.
            switch ((ItemType)value)
            {
                case ItemType.Image:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF42A5F5"));
                case ItemType.Video:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFD64343"));
                case ItemType.Pdf:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFA726"));
                default:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF26A69A"));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
