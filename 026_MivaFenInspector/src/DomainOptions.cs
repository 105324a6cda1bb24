/*
 * Builds a ViewCollection record from four 16-bit values taken in order with UpdateAddin. The
 * fourth is the number of StreamConverter entries that follow, each created from the stream with
 * an argument of 4.
 */
using System.IO;

namespace MivaFen.Inspector
{
	internal class DomainOptions : ViewCollection
	{
		private ushort firstValue;

		private ushort secondValue;

		private ushort thirdValue;

		private ushort entryCount;

		private StreamConverter[] entries;

		internal ushort ReduceBitmap
		{
			get
			{
				return this.firstValue;
			}
			set
			{
				this.firstValue = value;
			}
		}

		internal ushort ReplaceConfig
		{
			get
			{
				return this.secondValue;
			}
			set
			{
				this.secondValue = value;
			}
		}

		internal ushort BatchBuildEmulator
		{
			get
			{
				return this.thirdValue;
			}
			set
			{
				this.thirdValue = value;
			}
		}

		internal ushort ListEmulator
		{
			get
			{
				return this.entryCount;
			}
			set
			{
				this.entryCount = value;
			}
		}

		internal StreamConverter[] DetachBookmark
		{
			get
			{
				return this.entries;
			}
			set
			{
				this.entries = value;
			}
		}

		internal DomainOptions()
		{
			base.dataLength = 8;
		}

		internal static DomainOptions QuotePackage(Stream stream, uint length)
		{
			DomainOptions result = new DomainOptions();
			if (length > 0U)
			{
				// Flags a declared length that runs beyond the stream's end; reading goes on
				// regardless.
				result.BatchBuild = stream.Position + (long)((ulong)length) > stream.Length;
			}
			result.firstValue = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.secondValue = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.thirdValue = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			result.entryCount = ViewCollection.UpdateAddin(stream, ref result.uriToken);
			// The fourth value sizes the entry array, so a count of 0 leaves it empty and takes
			// nothing more from the stream.
			result.entries = new StreamConverter[(int)result.entryCount];
			for (int i = 0; i < (int)result.entryCount; i += 1)
			{
				result.entries[i] = StreamConverter.Create(stream, 4);
			}
			return result;
		}
	}
}
