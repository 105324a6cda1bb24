namespace MivaFen.Graphics.Operators
{
	using MivaFen.Core.Cos;
	using MivaFen.Content;
	using System.IO;

	/// <summary>
	/// Tj
	/// </summary>
	public class PdfShowTextOperator : PdfContentStreamOperator
	{
		private PdfCosString _text;
		private PdfTextVisualObject _visualObject;

		/// <summary>
		/// Default instance of the PdfShowTextOperator class.
		/// </summary>
		public PdfShowTextOperator() : base(PdfContentStreamOperatorType.ShowText)
		{
		}

		/// <summary>
		/// Instance of the PdfShowTextOperator class with text string.
		/// </summary>
		/// <param name="text">Text to display.</param>
		public PdfShowTextOperator(PdfCosString text) : this(text, null)
		{
		}

		internal PdfShowTextOperator(PdfCosString cosString, PdfTextVisualObject visualObject) : base(PdfContentStreamOperatorType.ShowText)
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
