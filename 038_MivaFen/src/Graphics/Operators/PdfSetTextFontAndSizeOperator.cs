namespace MivaFen.Graphics.Operators
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using System;
	using System.IO;

	/// <summary>
	/// Tf
	/// </summary>
	public class PdfSetTextFontAndSizeOperator : PdfContentStreamOperator
	{
		private PdfCosName _name;
		private double _fontSize;
		private bool _changed;
		private PdfFont _font;

		/// <summary>
		/// Default instance of the PdfSetTextFontAndSizeOperator class.
		/// </summary>
		public PdfSetTextFontAndSizeOperator() : base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
		}

		/// <summary>
		/// Instance of the PdfSetTextFontAndSizeOperator class.
		/// </summary>
		/// <param name="fontID">Name of a font resource in the Font sub-dictionary of the current resource dictionary.</param>
		/// <param name="fontSize">Font size.</param>
		public PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize) : base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
			_name = fontID;
			_fontSize = fontSize;
		}

		/// <summary>
		/// A font passed here leaves the changed flag false, so it is not added to the Font
		/// resources when written.
		/// </summary>
		internal PdfSetTextFontAndSizeOperator(PdfCosName name, double fontSize, PdfFont font) : this(name, fontSize)
		{
			_font = font;
		}

		/// <summary>
		/// Font resource id.
		/// </summary>
		public PdfCosName FontID
		{
			get
			{
				return _name;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(LocRM.GetString("E_FontName"));
				}

				_name = value;
			}
		}

		/// <summary>
		/// Font size.
		/// </summary>
		public double FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				_fontSize = value;
			}
		}

		/// <summary>
		/// Font instance which is defined by resource dictionary.
		/// </summary>
		public PdfFont Font
		{
			get
			{
				return _font;
			}
			set
			{
				// Only a different instance set through this setter marks the font for
				// registration when the operator is written.
				_changed = (value != _font);

				_font = value;
			}
		}

		internal override void WriteContent(Stream stream)
		{
			// Without a name neither the operands nor the operator are written.
			if (_name != null)
			{
				Helper.WriteName(stream, _name.Value);
				stream.WriteByte((byte)' ');

				// The size follows the name, which gives the operand order name, then size.
				Helper.WriteNumbers(stream, _fontSize);

				base.WriteContent(stream);

				// Adds the font under the operator's name, creating the Resources and Font
				// dictionaries when they are missing. An entry with the same name is overwritten.
				if (_changed && _font != null)
				{
					if (Context != null)
					{
						PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

						if (resources == null)
						{
							resources = new PdfCosDictionary();
							Context.ContentStreamContainer[PdfNames.Resources] = resources;
						}

						PdfCosDictionary fontResourcesDic = resources[PdfNames.Font] as PdfCosDictionary;

						if (fontResourcesDic == null)
						{
							fontResourcesDic = new PdfCosDictionary();
							resources[PdfNames.Font] = fontResourcesDic;
						}

						// The key is the same name written into the stream, so the stream and the
						// resources stay in step.
						fontResourcesDic[_name] = _font.CosFont;
					}
				}
			}
		}
	}
}
