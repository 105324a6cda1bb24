/*
 * A one-way WPF value converter that ignores the bound value and returns a DoubleCollection chosen
 * by comparing the parameter string against five keys from ReferenceList. A parameter that matches
 * no key, including null, yields an empty collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	internal class DirectoryResolver : System.Windows.Data.IValueConverter
	{
		public object Convert( object value , System.Type targetType , object parameter , System.Globalization.CultureInfo culture )
		{
			double[] values = new double[ 0 ];
			string text = parameter as string;
			// The first key keeps the empty array; the others give {3,3}, {3,1,1,1}, {3,1,1,1,1,1}
			// or {1,1}, in the order tested.
			if ( !( text == ReferenceList.ViewDomain( 6323 ) ) )
			{
				if ( !( text == ReferenceList.ViewDomain( 6334 ) ) )
				{
					if ( text == ReferenceList.ViewDomain( 6343 ) )
					{
						values = new double[] {
							3.0 ,
							1.0 ,
							1.0 ,
							1.0
						};
					}
					else
					{
						if ( text == ReferenceList.ViewDomain( 6358 ) )
						{
							values = new double[] {
								3.0 ,
								1.0 ,
								1.0 ,
								1.0 ,
								1.0 ,
								1.0
							};
						}
						else
						{
							if ( text == ReferenceList.ViewDomain( 6379 ) )
							{
								values = new double[] {
									1.0 ,
									1.0
								};
							}
						}
					}
				}
				else
				{
					values = new double[] {
						3.0 ,
						3.0
					};
				}
			}
			return new System.Windows.Media.DoubleCollection( values );
		}

		/// <summary>
		/// Converting back is not supported, so bindings must be one-way.
		/// </summary>
		public object ConvertBack( object value , System.Type targetType , object parameter , System.Globalization.CultureInfo culture )
		{
			throw new System.NotSupportedException();
		}
	}
}
