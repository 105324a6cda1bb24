using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Presents a TJ operator for content stream operators set.
	/// </summary>
	public class PdfShowText2Operator : PdfContentStreamOperator
	{
		private PdfCosArray m_text;

		private PdfTextVisualObject m_textVisualObject;

		/// <summary>
		/// Initializes a new instance of the PdfShowText2Operator class.
		/// </summary>
		public PdfShowText2Operator()
			: base(PdfContentStreamOperatorType.ShowText2)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfShowText2Operator class with a specified array of strings.
		/// </summary>
		public PdfShowText2Operator(PdfCosArray text)
			: this(text, null)
		{
		}

		/// <summary>
		/// Internal overload that keeps the visual object this operator was generated from; the
		/// public constructors pass null.
		/// </summary>
		internal PdfShowText2Operator(PdfCosArray text, PdfTextVisualObject textVisualObject)
			: base(PdfContentStreamOperatorType.ShowText2)
		{
			m_text = text;
			m_textVisualObject = textVisualObject;
		}

		/// <summary>
		/// Gets or sets PDF array of string objects.
		/// </summary>
		public PdfCosArray Text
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
			// A null array writes nothing, not even the operator name, so no incomplete TJ reaches
			// the stream.
			if (m_text == null)
			{
				return;
			}
			// 91 and 93 are the ASCII codes for the brackets that enclose the TJ array.
			output.WriteByte(91);
			for (int i = 0; i < m_text.Length; i++)
			{
				// Numbers are written as position adjustments. Strings are written encoded.
				// Elements of any other type are skipped without an error.
				if (m_text[i].Type == PdfCosObjectType.Number)
				{
					PdfOperatorsHelper.WriteDouble(output, new double[1] { ((PdfCosNumber)m_text[i]).Value });
				}
				else if (m_text[i].Type == PdfCosObjectType.String)
				{
					PdfCosString pdfCosString = m_text[i] as PdfCosString;
					// Raw BinaryValue bytes take precedence, and Value is converted only when no
					// bytes are stored.
					byte[] array = ((pdfCosString.BinaryValue != null) ? pdfCosString.BinaryValue : Encoding.Convert(pdfCosString.Value));
					pdfCosString.WriteEncoded(output, array);
				}
			}
			output.WriteByte(93);
			base.WriteOperator(output);
		}
	}
}
