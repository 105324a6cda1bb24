/*
 * Holds text metrics for one font size, derives a baseline from size plus ascent, and orders
 * instances by font size.
 */
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
	internal class BitmapSettings
	{

		private ushort _fontSizeInternal;
		private ushort _baselineOffset;
		private MethodHelper _color;
		private ushort _textHeight;

		internal BitmapSettings()
		{
		}
		internal BitmapSettings(ushort fontSize, ushort baselineOffset, MethodHelper color, ushort textHeight)
		{
			_fontSizeInternal = fontSize;
			_baselineOffset = baselineOffset;
			_color = color;
			_textHeight = textHeight;
		}

		internal ushort FontSize {
			get { return _fontSizeInternal; }
			set { _fontSizeInternal = value; }
		}
		
		internal ushort Ascent {
			get { return _baselineOffset; }
			set { _baselineOffset = value; }
		}
		internal ushort Baseline {
			// The sum is cast to ushort, keeping the low 16 bits: 60000 plus 10000 gives 4464.
			get {return (ushort)(_fontSizeInternal +_baselineOffset ); }
		}

		internal MethodHelper Brush {
			get { return _color; }
			set { _color = value; }
		}

		internal ushort Measure {
			get { return _textHeight; }
			set { _textHeight = value; }
		}


		/// <summary>
		/// Sizes widen to int before subtracting, so 12 versus 20 gives -8 and smaller sizes sort
		/// first.
		/// </summary>
		internal static int Compare(BitmapSettings x, BitmapSettings y)
		{
			return x.FontSize - y.FontSize;
		}

	}

}
