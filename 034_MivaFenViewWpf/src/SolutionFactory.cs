/*
 * Value converter that builds a WriteableBitmap for a MenuItemSite from raw pixel resources picked
 * by screen DPI. The DPI divided by 96 selects one of three resource variants and a matching
 * bitmap DPI of 96, 144 or 192. Anything above 2.0 keeps the 192 default. The converter parameter
 * and the variant fill two resource URIs: one holds the width and height on its first two lines,
 * the other raw Bgra32 bytes. A null value, or any exception while building the bitmap, gives
 * null; ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace MivaFen.View.Wpf
{
	internal class SolutionFactory : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			MenuItemSite menuItemSite = (MenuItemSite)value;
			if (menuItemSite != null)
			{
				// Example: ScreenDpi 120 gives 1.25, so the second variant is used at 144 DPI; 96
				// gives 1.0 and the first variant.
				double num = (double)menuItemSite.OrderMenu.ScreenDpi / 96.0;
				string text = StubList.CloseTeltanex(5619);
				int format = 192;
				if (num <= 1.0)
				{
					text = StubList.CloseTeltanex(5624);
					format = 96;
				}
				else if (num <= 1.5)
				{
					text = StubList.CloseTeltanex(5629);
					format = 144;
				}
				else if (num <= 2.0)
				{
					text = StubList.CloseTeltanex(5619);
					format = 192;
				}
				StreamReader streamReader = new StreamReader(Application.GetResourceStream(new Uri(string.Format(StubList.CloseTeltanex(5634), parameter, text))).Stream);
				int pixelWidth = int.Parse(streamReader.ReadLine());
				int pixelHeight = int.Parse(streamReader.ReadLine());
				StreamResourceInfo resourceStream = Application.GetResourceStream(new Uri(string.Format(StubList.CloseTeltanex(5838), parameter, text)));
				byte[] array = new byte[resourceStream.Stream.Length];
				resourceStream.Stream.Read(array, 0, array.Length);
				try
				{
					WriteableBitmap writeableBitmap = new WriteableBitmap(pixelWidth, pixelHeight, format, format, PixelFormats.Bgra32, null);
					// The back buffer may only be written while locked; marking the whole image
					// dirty before Unlock makes WPF pick up the copied bytes, which are expected
					// in Bgra32 layout, four per pixel.
					writeableBitmap.Lock();
					Marshal.Copy(array, 0, writeableBitmap.BackBuffer, array.Length);
					writeableBitmap.AddDirtyRect(new Int32Rect(0, 0, pixelWidth, pixelHeight));
					writeableBitmap.Unlock();
					return writeableBitmap;
				}
				catch
				{
				}
			}
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
