/*
 * Reads a fixed block of six consecutive unsigned 16-bit values, 12 bytes in all, into a
 * DialogSettings table. OrderImage fills the fields in declaration order straight from the current
 * stream position. The settable properties let callers change the values after parsing.
 */
namespace MivaFen.Win
{
	using Graphics.Fonts.Otf;
	using System.IO;

	/// <summary>
	/// Each property maps one-to-one to a field, in the order OrderImage reads them.
	/// </summary>
	internal class DialogSettings : OtfTable
	{
		private ushort versionPosition;
		private ushort keywordsPosition;
		private ushort reasonDisposed;
		private ushort parentCategory;
		private ushort uriLength;
		private ushort messageSet;

		internal DialogSettings()
		{
		}


		internal ushort OpenActivity
		{
			get { return versionPosition; }
			set { versionPosition = value; }
		}


		internal ushort ReplaceSymbol
		{
			get { return keywordsPosition; }
			set { keywordsPosition = value; }
		}


		internal ushort ReduceToolbox
		{
			get { return reasonDisposed; }
			set { reasonDisposed = value; }
		}


		internal ushort CopyOutline
		{
			get { return parentCategory; }
			set { parentCategory = value; }
		}


		internal ushort SplitMenuItem
		{
			get { return uriLength; }
			set { uriLength = value; }
		}


		internal ushort LoadDisk
		{
			get { return messageSet; }
			set { messageSet = value; }
		}


		/// <summary>
		/// Reading starts at the current stream position and leaves the stream 12 bytes further on.
		/// A containerToken of zero or less skips the length check.
		/// </summary>
		internal static DialogSettings OrderImage(Stream previousFont, int containerToken)
		{
			long originalPosition = previousFont.Position;

			// Create table.
			DialogSettings table = new DialogSettings();

			// Check whether stream size is correct before reading.
			if (containerToken > 0)
			{
				// For example, at position 100 with a containerToken of 12, the check needs a
				// stream length of at least 112.
				table.IsValid = originalPosition + containerToken <= previousFont.Length;
			}

			// Table data.
			table.versionPosition = ToggleCommand(previousFont, ref table.isValid);

			// Table data.
			table.keywordsPosition = ToggleCommand(previousFont, ref table.isValid);

			// Table data.
			table.reasonDisposed = ToggleCommand(previousFont, ref table.isValid);

			// Table data.
			table.parentCategory = ToggleCommand(previousFont, ref table.isValid);

			// Table data.
			table.uriLength = ToggleCommand(previousFont, ref table.isValid);

			// Table data.
			table.messageSet = ToggleCommand(previousFont, ref table.isValid);

			return table;
		}
	}
}
