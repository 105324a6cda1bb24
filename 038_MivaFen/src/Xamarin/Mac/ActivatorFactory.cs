/*
 * Copies a table's bytes into memory and later extracts data blocks from given offsets inside that
 * copy. BuildComponent reads up to the declared length and wraps the bytes in a MemoryStream.
 * FindMethod seeks within that copy and reads a header object chosen by the format value, then a
 * length-prefixed byte block. BuildComponent must run first, because FindMethod depends on
 * rootFont.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ActivatorFactory : OtfTable
	{
		private const int versionDisposed = 4;

		private MemoryStream rootFont;

		internal ActivatorFactory()
		{
			tag = 1128416340u;
		}

		internal static ActivatorFactory BuildComponent(Stream addressInstance, uint queryHeader)
		{
			long position = addressInstance.Position;
			ActivatorFactory activatorFactory = new ActivatorFactory();
			if (queryHeader > 0)
			{
				activatorFactory.IsValid = position + queryHeader <= addressInstance.Length;
			}
			// The buffer size is clamped to the bytes actually left in the stream, so a declared
			// length past the end yields a shorter copy instead of an oversized buffer.
			activatorFactory.tableData = new byte[ClampLength(addressInstance, queryHeader)];
			addressInstance.Read(activatorFactory.tableData, 0, activatorFactory.tableData.Length);
			activatorFactory.rootFont = new MemoryStream(activatorFactory.tableData);
			return activatorFactory;
		}

		/// <summary>
		/// Returns the smallest of the requested length, the bytes remaining, and int.MaxValue,
		/// with remaining floored at zero. For example, a request of 100 at position 950 of 1000
		/// gives 50.
		/// </summary>
		private static int ClampLength(Stream stream, uint length)
		{
			long remaining = Math.Max(0L, stream.Length - stream.Position);
			return (int)Math.Min(Math.Min((long)length, remaining), int.MaxValue);
		}

		/// <summary>
		/// Seeks to the given offset in the copied table. Format 17 reads a SelectionSite first, 18
		/// reads an AssistantSet first, and 19 reads no header. Each of them then reads a length
		/// and that many bytes. Any other format returns null, and both out values stay null unless
		/// their own case runs.
		/// </summary>
		internal byte[] FindMethod(uint addressInstance, ushort queryHeader, out SelectionSite currentCategory, out AssistantSet urlHandle)
		{
			currentCategory = null;
			urlHandle = null;
			byte[] imageData = null;
			bool isValid = true;
			rootFont.Seek(addressInstance, SeekOrigin.Begin);
			switch (queryHeader)
			{
			case 17:
				currentCategory = SelectionSite.BuildComponent(rootFont, 0u);
				// The length read here is clamped to what remains in the in-memory copy before it
				// sizes the buffer.
				imageData = new byte[ClampLength(rootFont, DeletePackage(rootFont, ref isValid))];
				rootFont.Read(imageData, 0, imageData.Length);
				break;
			case 18:
				urlHandle = AssistantSet.BuildComponent(rootFont, 0u);
				imageData = new byte[ClampLength(rootFont, DeletePackage(rootFont, ref isValid))];
				rootFont.Read(imageData, 0, imageData.Length);
				break;
			case 19:
				imageData = new byte[ClampLength(rootFont, DeletePackage(rootFont, ref isValid))];
				rootFont.Read(imageData, 0, imageData.Length);
				break;
			}
			return imageData;
		}
	}
}
