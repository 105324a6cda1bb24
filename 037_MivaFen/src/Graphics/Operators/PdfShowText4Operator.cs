using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a " operator from content stream operators set.
	/// </summary>
	public class PdfShowText4Operator : PdfContentStreamOperator
	{
		private PdfCosString m_text;

		private double m_wordSpacing;

		private double m_characterSpacing;

		private PdfTextVisualObject m_textVisualObject;

		/// <summary>
		/// Initializes a new instance of the PdfShowText4Operator class.
		/// </summary>
		public PdfShowText4Operator()
			: base(PdfContentStreamOperatorType.ShowText4)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfShowText4Operator class with specified text, word spacing and char spacing. 
		/// </summary>
		/// <param name="text">A PDF string to display.</param>
		/// <param name="wordSpacing">A word spacing to use to show text.</param>
		/// <param name="characterSpacing">A char spacing to use to show text.</param>
		public PdfShowText4Operator(PdfCosString text, double wordSpacing, double characterSpacing)
			: this(text, wordSpacing, characterSpacing, null)
		{
		}

		/// <summary>
		/// Internal overload that keeps the source visual object; the public constructor passes
		/// null.
		/// </summary>
		internal PdfShowText4Operator(PdfCosString text, double wordSpacing, double characterSpacing, PdfTextVisualObject textVisualObject)
			: base(PdfContentStreamOperatorType.ShowText4)
		{
			m_text = text;
			m_wordSpacing = wordSpacing;
			m_characterSpacing = characterSpacing;
			m_textVisualObject = textVisualObject;
		}

		/// <summary>
		/// Gets or sets PDF string.
		/// </summary>
		public PdfCosString Text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
			}
		}

		/// <summary>
		/// Gets or sets word spacing to use to show text.
		/// </summary>
		public double WordSpacing
		{
			get
			{
				return m_wordSpacing;
			}
			set
			{
				m_wordSpacing = value;
			}
		}

		/// <summary>
		/// Gets or sets character spacing to use to show text.
		/// </summary>
		public double CharacterSpacing
		{
			get
			{
				return m_characterSpacing;
			}
			set
			{
				m_characterSpacing = value;
			}
		}

		/// <summary>
		/// Gets text visual object that was used to generate operator content.
		/// </summary>
		public PdfTextVisualObject TextVisualObject
		{
			get
			{
				return m_textVisualObject;
			}
		}

		internal override void WriteOperator(Stream output)
		{
			// A null string writes nothing at all, including the spacing operands.
			if (m_text != null)
			{
				// The " operator reads word spacing, then character spacing, then the string, so
				// these operands must come before the text and in this order.
				PdfOperatorsHelper.WriteDouble(output, new double[2] { m_wordSpacing, m_characterSpacing });
				// Raw BinaryValue bytes take precedence, and Value is converted only when no bytes
				// are stored.
				byte[] array = ((m_text.BinaryValue != null) ? m_text.BinaryValue : Encoding.Convert(m_text.Value));
				m_text.WriteEncoded(output, array);
				base.WriteOperator(output);
			}
		}
	}
}
