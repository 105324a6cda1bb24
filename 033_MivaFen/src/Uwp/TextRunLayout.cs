/*
 * Base type for a laid-out text run that the text engine measures, wraps and draws. Every virtual
 * member here is a no-op returning 0, null or false, and subclasses supply the behaviour. Create
 * is the factory. For text that DriveInfo.CleanServer accepts, it builds an ItemRunLayout over
 * shaped per-character items; otherwise it builds an ActivityTree.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	internal class TextRunLayout
	{
		protected PdfTextDirection _dir;
		protected string _s;
		protected PdfFont _font;

		protected TextRunLayout(string s, PdfFont font)
		{
			_s = s;
			_font = font;
			// Defaults to left-to-right; ItemRunLayout assigns Dir after this base constructor
			// runs.
			_dir = PdfTextDirection.LeftToRight;
		}

		internal PdfTextDirection Dir
		{
			get { return _dir; }
			set { _dir = value; }
		}

		internal string S
		{
			get { return _s; }
		}

		internal PdfFont Font
		{
			get { return _font; }
		}

		internal virtual void TrimStart(char[] c)
		{
		}

		internal virtual void TrimEnd(char[] c)
		{
		}

		internal virtual void Add(DriveInfo ti)
		{
		}

		/// <summary>
		/// Uses no per-character array and passes ignoreChar as true.
		/// </summary>
		internal double GetWidth()
		{
			return GetWidth(null, true);
		}

		internal virtual double GetWidth(double[] fc, bool ignoreChar)
		{
			return 0.0;
		}

		internal virtual PdfTextLineCollection Wrap(PdfStringLayoutOptions slo)
		{
			return null;
		}

		internal virtual PdfTextLine WrapTextDrawable()
		{
			return null;
		}

		internal virtual bool DrawContent(System.IO.Stream contents, byte[] reservedWhiteSpce, byte[] opd, double lastTd)
		{
			return false;
		}

		internal virtual void Draw(Stream contents,
			byte[] reservedWhiteSpce,
			byte[] opd,
			string constraintString,
			PdfTextRenderingMode mode,
			double charSpacing,
			double[] fontMatrix,
			double width,
			double scl)
		{
		}

		internal static TextRunLayout Create(string s, PdfFont font, PdfTextDirection dir)
		{
			// Checked first because CleanServer and the layouts both need the font.
			if (font == null)
			{
				throw new ArgumentNullException("font cannot be null.");
			}

			if (DriveInfo.CleanServer(s, font))
			{
				// The shaped item is expanded once into a list of items that the layout owns and
				// later edits through Add and the trim methods.
				return new ItemRunLayout(new ShapedTextItem(s, font, dir).ExtractResource(), dir);
			}
			else
			{
				return new ActivityTree(s, font);
			}
		}
	}
}
