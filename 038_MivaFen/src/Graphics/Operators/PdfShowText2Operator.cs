namespace MivaFen.Graphics.Operators
{
	using MivaFen.Core.Cos;
	using MivaFen.Content;
	using System;
	using System.IO;

	/// <summary>
	/// TJ
	/// </summary>
	public class PdfShowText2Operator : PdfContentStreamOperator
	{
		private PdfCosArray _text;
		private PdfTextVisualObject _visualObject;

		/// <summary>
		/// Default instance of the PdfShowText2Operator class.
		/// </summary>
		public PdfShowText2Operator() : base(PdfContentStreamOperatorType.ShowText2)
		{
		}

		/// <summary>
		/// Instance of the PdfShowText2Operator class with text array.
		/// </summary>
		/// <param name="text">Text to display.</param>
		public PdfShowText2Operator(PdfCosArray text) : this(text, null)
		{
		}

		internal PdfShowText2Operator(PdfCosArray array, PdfTextVisualObject visualObject) : base(PdfContentStreamOperatorType.ShowText2)
		{
			_text = array;
			_visualObject = visualObject;
		}

		/// <summary>
		/// Text to display.
		/// </summary>
		public PdfCosArray Text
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
		/// With a null array nothing is written. An empty array gives brackets with no elements,
		/// followed by the operator.
		/// </summary>
		internal override void WriteContent(Stream stream)
		{
			if (_text != null)
			{
				stream.WriteByte((byte)'[');

				int length = _text.Length;

				for (int i = 0; i < length; i++)
				{
					// Only numbers and strings are written; elements of any other type are dropped
					// silently.
					if (_text[i].Type == PdfCosObjectType.Number)
					{
						Helper.WriteNumbers(stream, ((PdfCosNumber)_text[i]).Value);
					}
					else if (_text[i].Type == PdfCosObjectType.String)
					{
						PdfCosString cosStr = _text[i] as PdfCosString;
						// Prefers the raw bytes when present, otherwise converts the text value to
						// bytes.
						byte[] bytes = cosStr.BinaryValue != null ? cosStr.BinaryValue : StringEx.ToBytes(cosStr.Value);

						cosStr.OnWriteEvent(stream, bytes);
					}
				}

				stream.WriteByte((byte)']');
			
				base.WriteContent(stream);
			}
		}
	}
}
