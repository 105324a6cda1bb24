/*
 * A one-way WPF converter that turns an IconEventArgs into a bitmap from application resources, at
 * a DPI tier chosen from the screen DPI. Width and height come from the first two lines of one
 * resource. Raw Bgra32 pixel bytes come from a second resource.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;

namespace MivaFen.View.Wpf
{
	internal class TextFileSet : System.Windows.Data.IValueConverter
	{
		public object Convert( object value , System.Type targetType , object parameter , System.Globalization.CultureInfo culture )
		{
			// A null value passes this cast and returns null; any other type throws
			// InvalidCastException.
			IconEventArgs iconEventArgs = ( IconEventArgs )value;
			if ( iconEventArgs != null )
			{
				// Tiers: a scale up to 1.0 uses 96 DPI, up to 1.5 uses 144, and above that 192.
				// ScreenDpi 120 gives 1.25 and the 144 set.
				double scale = iconEventArgs.DetachDomain.ScreenDpi / 96.0;
				string text = ReferenceList.ViewDomain( 6386 );
				int dpi = 192;
				if ( scale <= 1.0 )
				{
					text = ReferenceList.ViewDomain( 6391 );
					dpi = 96;
				}
				else
				{
					if ( scale <= 1.5 )
					{
						text = ReferenceList.ViewDomain( 6396 );
						dpi = 144;
					}
					else
					{
						if ( scale <= 2.0 )
						{
							text = ReferenceList.ViewDomain( 6386 );
							dpi = 192;
						}
					}
				}
				StreamReader streamReader = new StreamReader( System.Windows.Application.GetResourceStream( new Uri( string.Format( ReferenceList.ViewDomain( 6401 ) , parameter , text ) ) ).Stream );
				int width = int.Parse( streamReader.ReadLine() );
				int height = int.Parse( streamReader.ReadLine() );
				Stream stream = System.Windows.Application.GetResourceStream( new Uri( string.Format( ReferenceList.ViewDomain( 6605 ) , parameter , text ) ) ).Stream;
				// The whole pixel resource is read with one Read call into an array sized from the
				// stream length.
				byte[] array = new byte[ stream.Length ];
				stream.Read( array , 0 , array.Length );
				try
				{
					WriteableBitmap writeableBitmap = new WriteableBitmap( width , height , ( double )dpi , ( double )dpi , System.Windows.Media.PixelFormats.Bgra32 , null );
					writeableBitmap.Lock();
					// The bytes are copied into the back buffer unchanged, so the resource must
					// already be laid out as Bgra32 rows of the given width.
					System.Runtime.InteropServices.Marshal.Copy( array , 0 , writeableBitmap.BackBuffer , array.Length );
					writeableBitmap.AddDirtyRect( new System.Windows.Int32Rect( 0 , 0 , width , height ) );
					writeableBitmap.Unlock();
					return writeableBitmap;
				}
				catch
				{
				}
			}
			return null;
		}

		public object ConvertBack( object value , System.Type targetType , object parameter , System.Globalization.CultureInfo culture )
		{
			throw new NotSupportedException();
		}
	}
}
