using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a ' operator from content stream operators set.
	/// </summary>
	public class PdfShowText3Operator : PdfContentStreamOperator
	{
		private PdfCosString m_text;

		private PdfTextVisualObject m_textVisualObject;

		/// <summary>
		/// Initializes a new instance of the PdfShowText3Operator class.
		/// </summary>
		public PdfShowText3Operator()
			: base(PdfContentStreamOperatorType.ShowText3)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfShowText3Operator class with specified PDF string.
		/// </summary>
		/// <param name="text">A PDF string to initialize PdfShowText3Operator operator.</param>
		public PdfShowText3Operator(PdfCosString text)
			: this(text, null)
		{
			// The chained constructor has already assigned m_text.
			m_text = text;
		}

		internal PdfShowText3Operator(PdfCosString text, PdfTextVisualObject textVisualObject)
			: base(PdfContentStreamOperatorType.ShowText3)
		{
			m_text = text;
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
			// A null string writes nothing, not even the operator name.
			if (m_text != null)
			{
				// Raw BinaryValue bytes take precedence, and Value is converted only when no bytes
				// are stored.
				byte[] array = ((m_text.BinaryValue != null) ? m_text.BinaryValue : Encoding.Convert(m_text.Value));
				m_text.WriteEncoded(output, array);
				base.WriteOperator(output);
			}
		}
	}
}
