using System;
using MivaFen.Win;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents non-unicode text string of variable length.
	/// </summary>
	public class PdfCosBinaryString : PdfCosObject
	{
		private byte[] bytes;

		/// <summary>
		/// Initializes new instance of <see cref="PdfCosBinaryString"/> class.
		/// </summary>
		public PdfCosBinaryString()
			: base()
		{
			versionCache = PdfCosObjectType.String;
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfCosBinaryString"/> class.
		/// </summary>
		/// <param name="value">Symbols sequence that corresponds to a string.</param>
		public PdfCosBinaryString(byte[] value)
			: this()
		{
			this.bytes = value;
		}

		/// <summary>
		/// Gets or sets sequence of bytes that corresponds to a string.
		/// </summary>
		public byte[] Value
		{
			get
			{
				return this.bytes;
			}
			set
			{
				this.bytes = value;
			}
		}

		/// <summary>
		/// Returns string describing current object.
		/// </summary>
		/// <returns>Returns string describing current object.</returns>
		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			if (this.bytes != null)
			{
				for (int i = 0; i < this.bytes.Length; i++)
				{
					builder.AppendFormat(ActivatorEditor.ConnectActivity(71930), this.bytes[i]);
				}
			}

			return ActivatorEditor.ConnectActivity(24442) + builder.ToString() + ActivatorEditor.ConnectActivity(24445);
		}

		internal override void OrderTemplate(MenuItemContext context, long objectNumber)
		{
			string chars = ActivatorEditor.ConnectActivity(484090);
			int num = 0;
			// The bytes written are the ones PrintToolbar returns for this string and object
			// number, not the stored array itself.
			byte[] buffer = context.ReduceGroup.PrintToolbar(this.bytes, (int)objectNumber, 0);
			context.FindComponent.WriteByte((byte)'<');

			// A null buffer still writes the delimiters, so the output is an empty "<>".
			if (buffer != null)
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					// Each byte becomes two characters from chars, high nibble first: 0xAB writes
					// chars[10] and then chars[11].
					num = buffer[i] >> 4 & 15;
					context.FindComponent.WriteByte((byte)chars[num]);
					num = buffer[i] & 15;
					context.FindComponent.WriteByte((byte)chars[num]);
				}
			}

			context.FindComponent.WriteByte((byte)'>');
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// Binary strings never match another object, so each instance stays distinct.
			return false;
		}

		internal override PdfCosObject FreeFile()
		{
			// The copy shares the same byte array rather than cloning it.
			return new PdfCosBinaryString(bytes);
		}
	}
}
