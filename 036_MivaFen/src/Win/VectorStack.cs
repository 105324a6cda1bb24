/*
 * Reads a fixed 5-byte table from a font stream into a VectorStack. The constructor sets the table
 * tag, and OrderImage reads five single bytes in a row, keeping the third and fourth as signed
 * values. The values are read-only through their properties.
 */
namespace MivaFen.Win
{
	using Graphics.Fonts.Otf;
	using System.IO;

	internal class VectorStack : OtfTable
	{
		private byte wrapperHeader;
		private byte syncObjectHandle;
		private sbyte queryCount;
		private sbyte cancelSet;
		private byte logInstance;

		internal VectorStack()
		{
			tag = 0x43424C43;
		}

		internal byte ShowPath
		{
			get { return this.wrapperHeader; }
		}

		internal byte ViewImage
		{
			get { return this.syncObjectHandle; }
		}

		internal sbyte UncheckPage
		{
			get { return this.queryCount; }
		}

		internal sbyte GenerateImage
		{
			get { return this.cancelSet; }
		}

		internal byte ChangePlugin
		{
			get { return this.logInstance; }
		}

		/// <summary>
		/// Reads exactly five bytes from the current position. Setting containerToken to zero skips
		/// the length check.
		/// </summary>
		internal static VectorStack OrderImage(Stream previousFont, uint containerToken)
		{
			long originalPosition = previousFont.Position;

			// Create item.
			VectorStack item = new VectorStack();

			// Check whether stream size is correct before read.
			if (containerToken > 0)
			{
				item.IsValid = originalPosition + containerToken <= previousFont.Length;
			}

			// Read table.
			item.wrapperHeader = CloseStream(previousFont, ref item.isValid);

			// Read table.
			item.syncObjectHandle = CloseStream(previousFont, ref item.isValid);

			// Read table.
			item.queryCount = unchecked((sbyte)CloseStream(previousFont, ref item.isValid));

			// Read table.
			item.cancelSet = unchecked((sbyte)CloseStream(previousFont, ref item.isValid));

			// Read table.
			item.logInstance = CloseStream(previousFont, ref item.isValid);

			return item;
		}
	}
}
