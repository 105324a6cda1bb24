/*
 * Reads a subtable whose first word selects the format. After reading that word it rewinds, so the
 * format-specific reader sees the table from its start. Formats 1 and 2 go to
 * StreamFactory.FreeNode and TextFileContext.SortSymbol. Other formats, or a failed read, return
 * null. The lookup methods delegate to the coverage table in captionDisposed.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    class PartitionInfo : ContextFactory
    {
		protected ushort currentValues;
		protected short versionHandle;
		protected short syncObjectEnabled;
		protected AspectService captionDisposed;

		public PartitionInfo () { }

		internal ushort UncheckMenu {
			get { return currentValues; }
			set { currentValues = value; }
		}

		internal static PartitionInfo DisconnectSolution (Stream wrapperHeader)
		{
			PartitionInfo table = null;
			bool valid = true;

			ushort format = OtfTable.FreeDrive (wrapperHeader, ref valid);
			if (valid) {
				// Steps back over the two-byte format word that was just read.
				wrapperHeader.Seek (-2, SeekOrigin.Current);

				switch (format) {
				case 1:
					table = StreamFactory.FreeNode (wrapperHeader);
					break;
				case 2:
					table = TextFileContext.SortSymbol (wrapperHeader);
					break;
				}
			}

			return table;
		}

		internal override bool ProcessIcon (int wrapperHeader) {
			return captionDisposed.ProcessIcon (wrapperHeader);
		}

		/// <summary>
		/// Returns the glyph's coverage index, or whatever DetachPath returns when the glyph is not
		/// covered.
		/// </summary>
		internal int DisposeDrive (int wrapperHeader) {
			return captionDisposed.DetachPath (wrapperHeader);
		}
	}
}
