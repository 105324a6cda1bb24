/*
 * Parses a big-endian record into three 32-bit values and a table of unsigned 16-bit entries, then
 * returns entries by index. Its static conversions forward to ToolboxLayout, and its parsing is
 * the same as in that class.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class CommandAttribute : ToolbarLoader
	{
		protected internal CommandAttribute(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			versionSet = ProjectDictionary.LoadDirectory(data, offset);
			this.keywordsMap = ProjectDictionary.LoadDirectory(data, offset + 4);
			this.urlDisposed = ProjectDictionary.LoadDirectory(data, offset + 8);

			// The sum is computed in long so that a huge count cannot wrap past the check. Entries
			// start after a 12-byte header at two bytes each, so a count of 3 at offset 0 needs 18
			// bytes. A negative count is rejected.
			if (this.urlDisposed < 0 || offset + 12L + (this.urlDisposed * 2L) > data.Length)
			{
				throw new IndexOutOfRangeException();
			}

			this.activeValues = new int[this.urlDisposed];

			for (int i = 0; i < this.urlDisposed; i++)
			{
					// The mask removes the sign extension of the short, so every entry lies
					// between 0 and 65535.
					this.activeValues[i] = ProjectDictionary.TestDomain(data, offset + 12 + (i * 2)) & 65535;
			}
		}

		internal static double OpenActivity(int value)
		{
			return ToolboxLayout.OpenActivity(value);
		}

		internal static short FormatPage(int value)
		{
			// The int widens to double here, so the value is scaled by 65535 and rounded as in
			// ToolboxLayout.
			return ToolboxLayout.FormatPage(value);
		}

		internal static double RegisterActivator(int value)
		{
			return ToolboxLayout.RegisterActivator(value);
		}

		/// <summary>
		/// Returns a stored entry unchanged, and an index outside the table throws.
		/// </summary>
		internal int FindDrive(int index)
		{
			return this.activeValues[index];
		}

		internal int[] activeValues;

		internal int urlDisposed;

		internal int keywordsMap;

		internal int versionSet;
	}
}
