/*
 * Reads a signature record of three 32-bit values, then jumps to the block that its third value
 * points at. That position is measured from the table start the caller passes in. ConfigEditor
 * parses the block, which is kept alongside the raw values. Every field also has a setter, so a
 * record can be filled without reading.
 */
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Win
{
	/// <summary>
	/// Signature record of the DSIG table
	/// </summary>
	internal class DomainManager : OtfTable
	{
		private uint optionsToken;
		private uint childFont;
		private uint containerAvailable;
		private ConfigEditor timerEnabled;

		internal DomainManager () : base ()
		{
		}

		/// <summary>
		///  Signature format
		/// </summary>
		internal uint RemoveDatabase { get { return optionsToken; } set { optionsToken = value; } }

		internal uint ListAspect { get { return childFont; } set { childFont = value; } }

		/// <summary>
		/// Offset of the signature block from the table start, as followed by SearchAspect.
		/// </summary>
		internal uint InsertToolbar { get { return containerAvailable; } set { containerAvailable = value; } }

		/// <summary>
		///  Reads the record and the signature block at its offset from the table start
		/// </summary>
		internal static DomainManager SearchAspect (Stream nextWrapper, int lockList, long optionsHandle)
		{
			DomainManager wrapperDisposed = new DomainManager ();

			// With a positive length, the record is valid only if it fits before the stream end.
			if (lockList > 0) {
				wrapperDisposed.IsValid = nextWrapper.Position + lockList <= nextWrapper.Length;
			}

			// Read the data
			wrapperDisposed.optionsToken = RebuildSelection (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.childFont = RebuildSelection (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.containerAvailable = RebuildSelection (nextWrapper, ref wrapperDisposed.isValid);

			// The offset is relative to the start of the table
			long keywordsCache = nextWrapper.Seek (optionsHandle + wrapperDisposed.containerAvailable, SeekOrigin.Begin);
			wrapperDisposed.timerEnabled = ConfigEditor.SearchAspect (nextWrapper, 0);
			return wrapperDisposed;
		}

		internal ConfigEditor UpdateMenuItem { get { return timerEnabled; } set { timerEnabled = value; } }
	}
}
