/*
 * Maps a bound icon number to the bitmap cached in DirFileItems.IcoImg for one-way display;
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace DateNaChan
{
    public class ConvIcon : IValueConverter
    {
        public object Convert(object Num, Type targetType, object parameter,  CultureInfo culture)
        {

            int value = (int)Num;
            // A number not cached yet leaves the out value null, so the row shows no icon rather
            // than failing.
            DirFileItems.IcoImg.TryGetValue(value, out BitmapSource bitmapSourceValue);
            return bitmapSourceValue;
        }
        public object ConvertBack(object Num, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
