using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents a Tj operator from content stream operators set.
	/// </summary>
	public class PdfShowTextOperator : PdfContentStreamOperator
	{
		private PdfCosString m_text;

		private PdfTextVisualObject m_textVisualObject;

		/// <summary>
		/// Initializes a new instance of the PdfShowTextOperator class.
		/// </summary>
		public PdfShowTextOperator()
			: base(PdfContentStreamOperatorType.ShowText)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfShowTextOperator class with specified PDF string.
		/// </summary>
		/// <param name="text">A PDF string to initialize PdfShowTextOperator operator.</param>
		public PdfShowTextOperator(PdfCosString text)
			: this(text, null)
		{
		}

		internal PdfShowTextOperator(PdfCosString text, PdfTextVisualObject textVisualObject)
			: base(PdfContentStreamOperatorType.ShowText)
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
