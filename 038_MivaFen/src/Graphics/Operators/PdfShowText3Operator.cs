namespace MivaFen.Graphics.Operators
{
	using MivaFen.Core.Cos;
	using MivaFen.Content;
	using System.IO;

	/// <summary>
	/// '
	/// </summary>
	public class PdfShowText3Operator : PdfContentStreamOperator
	{
		private PdfCosString _text;
		private PdfTextVisualObject _visualObject;

		/// <summary>
		/// Default instance of the PdfShowText3Operator class.
		/// </summary>
		public PdfShowText3Operator() : base(PdfContentStreamOperatorType.ShowText3)
		{
		}

		/// <summary>
		/// Instance of the PdfShowText3Operator class with text string.
		/// </summary>
		/// <param name="text">Text to display.</param>
		public PdfShowText3Operator(PdfCosString text) : this(text, null)
		{
			// Repeats the assignment already made by the chained constructor.
			_text = text;
		}

		internal PdfShowText3Operator(PdfCosString cosString, PdfTextVisualObject visualObject) : base(PdfContentStreamOperatorType.ShowText3)
		{
			_text = cosString;
			_visualObject = visualObject;
		}

		/// <summary>
		/// Text to display.
		/// </summary>
		public PdfCosString Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		/// <summary>
		/// Optional visual object.
		/// </summary>
		public PdfTextVisualObject TextVisualObject
		{
			get
			{
				return _visualObject;
			}
		}

		/// <summary>
		/// With null text nothing is written, not even the operator.
		/// </summary>
		internal override void WriteContent(Stream stream)
		{
			if (_text != null)
			{
				// Raw bytes take precedence over converting the text value.
				byte[] bytes = _text.BinaryValue != null ? _text.BinaryValue : StringEx.ToBytes(_text.Value);

				_text.OnWriteEvent(stream, bytes);

				base.WriteContent(stream);
			}
		}
	}
}
