using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// String object (Table 4.11 PDF Reference 1.4). Strings may be used in PDF file to represent text of document.
	/// PDF strings may contain binary data and must not be encoded.
	/// </summary>
	public class PdfCosString : PdfCosObject
	{
		string stringValue;

		byte[] binaryValue;

		/// <summary>
		/// Initializes new instance of PdfCosString class.
		/// </summary>
		public PdfCosString()
			: base()
		{
			this.firstLog = PdfCosObjectType.String;
		}

		/// <summary>
		/// Initializes new instance of PdfCosString class.
		/// </summary>
		/// <param name="value">The value.</param>
		public PdfCosString(string value)
			: this()
		{
			this.stringValue = value;
		}

		/// <summary>
		/// Initializes new instance of PdfCosString class.
		/// </summary>
		/// <param name="binaryValue">The binary value.</param>
		internal PdfCosString(byte[] binaryValue)
			: this()
		{
			this.binaryValue = binaryValue;
		}

		/// <summary>
		/// Returns string object value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public string Value
		{
			get
			{
				return this.stringValue;
			}
			set
			{
				this.stringValue = value;
				// Clears the bytes so the next save encodes the new text and not stale binary
				// data.
				this.binaryValue = null;
				this.ListAddin();
			}
		}

		/// <summary>
		/// Gets or sets the binary value.
		/// </summary>
		/// <value>
		/// The binary value.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] BinaryValue
		{
			get
			{
				return this.binaryValue;
			}
			internal set
			{
				this.binaryValue = value;
			}
		}

		/// <summary>
		/// Returns a System.String that represents the current string.
		/// </summary>
		/// <returns>
		/// A System.String that represents the current string.
		/// </returns>
		public override string ToString()
		{
			return this.stringValue;
		}

		internal override void UpdateDisk(MivaFen.Xamarin.Mac.QueueInvoker saveContext, long objectNumber)
		{
			// encrypt string if necessary

			byte[] value = (this.binaryValue != null) ? this.binaryValue : MivaFen.Xamarin.Mac.ResourceTable.JoinPlugin(this.stringValue);

			// value could be empty but not null
			if (value != null)
			{
				// Encryption uses the objectNumber passed in and generation 0.
				value = saveContext.DisconnectCommand.ReplaceMenuItem(value, (int)objectNumber, 0);
			}

			this.DetachDialog(saveContext.BuildActivity, value);
		}

		/// <summary>
		/// Writes data as a literal string between 40 and 41, the bytes for ( and ). Backslash and
		/// both parentheses are escaped so they cannot end the string early, and control characters
		/// get their escape forms. Null data gives ().
		/// </summary>
		internal void DetachDialog(Stream stream, byte[] data)
		{
			stream.WriteByte((byte)40);

			if (data != null)
			{
				for (int i = 0; i < data.Length; i++)
				{
					if (data[i] == (byte)'\n')
					{
						stream.WriteByte((byte)'\\');
						stream.WriteByte((byte)'n');
					}
					else if (data[i] == (byte)'\r')
					{
						stream.WriteByte((byte)'\\');
						stream.WriteByte((byte)'r');
					}
					else if (data[i] == (byte)'\t')
					{
						stream.WriteByte((byte)'\\');
						stream.WriteByte((byte)'t');
					}
					else if (data[i] == (byte)'\b')
					{
						stream.WriteByte((byte)'\\');
						stream.WriteByte((byte)'b');
					}
					else if (data[i] == (byte)'\f')
					{
						stream.WriteByte((byte)'\\');
						stream.WriteByte((byte)'f');
					}
					else if (data[i] == (byte)'\\')
					{
						stream.WriteByte((byte)'\\');
						stream.WriteByte((byte)'\\');
					}
					else if (data[i] == (byte)'(')
					{
						stream.WriteByte((byte)'\\');
						stream.WriteByte((byte)'(');
					}
					else if (data[i] == (byte)')')
					{
						stream.WriteByte((byte)'\\');
						stream.WriteByte((byte)')');
					}
					else
					{
						stream.WriteByte(data[i]);
					}
				}
			}

			stream.WriteByte((byte)41);
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosString otherCosString = objectToMatch as PdfCosString;

			if (otherCosString == null)
				return false;

			// compare strings and binary content
			return otherCosString.Value == this.Value && (otherCosString.binaryValue == this.binaryValue
				|| (otherCosString.binaryValue != null && this.binaryValue != null && otherCosString.binaryValue.SequenceEqual(this.binaryValue)));
		}

		internal override PdfCosObject ClearDisk()
		{
			// The copy carries the text value and a copy of the binary content.
			PdfCosString copy = new PdfCosString(this.stringValue);
			copy.binaryValue = (this.binaryValue != null) ? (byte[])this.binaryValue.Clone() : null;
			return copy;
		}
	}
}
