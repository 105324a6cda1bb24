/*
 * Holds a PDF string either as text or as raw bytes; setting Value clears any bytes and calls
 * Parent(). When written, the raw bytes are used if present, otherwise bytes converted from the
 * text. They pass through the options' HideTextFile with the object number, then go out as a
 * parenthesized literal with escapes. Comparison and copying use only the text Value.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Implements PDF string object type.
	/// </summary>
	public class PdfCosString : PdfCosObject
	{
		private string _value;
		private byte[] _binaryValue;

		/// <summary>
		/// Initializes instance of string object.
		/// </summary>
		public PdfCosString()
		{
			ObjType = PdfCosObjectType.String;
		}

		/// <summary>
		/// Initializes instance of string object and assigns its value to a string.
		/// </summary>
		public PdfCosString(string value)
			: this()
		{
			_value = value;
		}

		internal PdfCosString(byte[] binaryValue)
			: this()
		{
			_binaryValue = binaryValue;
		}

		/// <summary>
		/// Gets or sets current string.
		/// </summary>
		public string Value
		{
			get { return _value; }
			set
			{
				_value = value;
				_binaryValue = null;
				Parent();
			}
		}

		/// <summary>
		/// Gets or sets binary value of string. Used internally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] BinaryValue
		{
			get { return _binaryValue; }
			internal set { _binaryValue = value; }
		}

		/// <summary>
		/// Returns string representation of current object value.
		/// </summary>
		public override string ToString()
		{
			return _value;
		}

		internal override void ExtractDockingPane(NodeInvoker updateContextObj, long objectNumber)
		{
			// Raw bytes take priority over the text; text is converted only when no bytes are set.
			byte[] encodedValue = _binaryValue != null ? _binaryValue : ConditionTable.ResolveServer(_value);

			if (encodedValue != null)
			{
				// A null result skips the transform, and OrderMenu then writes just "()".
				encodedValue = updateContextObj.UpdateOptions.HideTextFile(encodedValue, (int)objectNumber, 0);
			}

			OrderMenu(updateContextObj.BatchBuildTreeNode, encodedValue);
		}

		/// <summary>
		/// Escapes line feed, carriage return, tab, backspace, form feed, backslash and both
		/// parentheses with a backslash; all other bytes go out unchanged. For example, the bytes a
		/// ( b newline become (a\(b\n).
		/// </summary>
		internal void OrderMenu(Stream outputStream, byte[] encodedBinaryValue)
		{
			outputStream.WriteByte((byte)'(');

			if (encodedBinaryValue != null)
			{
				for (int i = 0; i < encodedBinaryValue.Length; i++)
				{
					if (encodedBinaryValue[i] == '\n')
					{
						outputStream.WriteByte((byte)'\\');
						outputStream.WriteByte((byte)'n');
					}
					else if (encodedBinaryValue[i] == '\r')
					{
						outputStream.WriteByte((byte)'\\');
						outputStream.WriteByte((byte)'r');
					}
					else if (encodedBinaryValue[i] == '\t')
					{
						outputStream.WriteByte((byte)'\\');
						outputStream.WriteByte((byte)'t');
					}
					else if (encodedBinaryValue[i] == '\b')
					{
						outputStream.WriteByte((byte)'\\');
						outputStream.WriteByte((byte)'b');
					}
					else if (encodedBinaryValue[i] == '\f')
					{
						outputStream.WriteByte((byte)'\\');
						outputStream.WriteByte((byte)'f');
					}
					else if (encodedBinaryValue[i] == '\\')
					{
						outputStream.WriteByte((byte)'\\');
						outputStream.WriteByte((byte)'\\');
					}
					else if (encodedBinaryValue[i] == '(')
					{
						outputStream.WriteByte((byte)'\\');
						outputStream.WriteByte((byte)'(');
					}
					else if (encodedBinaryValue[i] == ')')
					{
						outputStream.WriteByte((byte)'\\');
						outputStream.WriteByte((byte)')');
					}
					else
					{
						outputStream.WriteByte(encodedBinaryValue[i]);
					}
				}
			}

			outputStream.WriteByte((byte)')');
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosString secondObject = objectToMatch as PdfCosString;

			if (secondObject == null)
			{
				return false;
			}

			// Only the text values are compared, so two strings holding only bytes (both Values
			// null) count as equal.
			return secondObject.Value == Value;
		}

		internal override PdfCosObject DisconnectSolution()
		{
			// The copy carries only the text; any raw bytes are not copied.
			return new PdfCosString(_value);
		}
	}
}
