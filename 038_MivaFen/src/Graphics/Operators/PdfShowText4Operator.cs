namespace MivaFen.Graphics.Operators
{
	using MivaFen.Core.Cos;
	using MivaFen.Content;
	using System.IO;

	/// <summary>
	/// "
	/// </summary>
	public class PdfShowText4Operator : PdfContentStreamOperator
	{
		private PdfCosString _text;
		private double _wordSpacing;
		private double _charSpacing;
		private PdfTextVisualObject _visualObject;

		/// <summary>
		/// Default instance of the PdfShowText4Operator class.
		/// </summary>
		public PdfShowText4Operator() : base(PdfContentStreamOperatorType.ShowText4)
		{
		}

		/// <summary>
		/// Instance of the PdfShowText4Operator class with text string.
		/// </summary>
		/// <param name="text">Text to display.</param>
		/// <param name="wordSpacing">Word spacing.</param>
		/// <param name="characterSpacing">Character spacing.</param>
		public PdfShowText4Operator(PdfCosString text, double wordSpacing, double characterSpacing) : this(text, wordSpacing, characterSpacing, null)
		{
		}

		internal PdfShowText4Operator(PdfCosString cosString, double wordSpacing, double charSpacing, PdfTextVisualObject visualObject) : base(PdfContentStreamOperatorType.ShowText4)
		{
			_text = cosString;
			_wordSpacing = wordSpacing;
			_charSpacing = charSpacing;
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
		/// Word spacing.
		/// </summary>
		public double WordSpacing
		{
			get
			{
				return _wordSpacing;
			}
			set
			{
				_wordSpacing = value;
			}
		}

		/// <summary>
		/// Character spacing.
		/// </summary>
		public double CharacterSpacing
		{
			get
			{
				return _charSpacing;
			}
			set
			{
				_charSpacing = value;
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
		/// With null text nothing is written, not even the spacing operands.
		/// </summary>
		internal override void WriteContent(Stream stream)
		{
			if (_text != null)
			{
				// The operand order is word spacing, then character spacing, then the string.
				Helper.WriteNumbers(stream, _wordSpacing, _charSpacing);

				byte[] bytes = _text.BinaryValue != null ? _text.BinaryValue : StringEx.ToBytes(_text.Value);

				_text.OnWriteEvent(stream, bytes);

				base.WriteContent(stream);
			}
		}
	}
}
