/*
 * Reads three length-prefixed segments from a seekable stream and concatenates their bodies into
 * one TreeNodeLoaderAddinService. Each segment's declared length is returned through
 * segmentLengths.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
	internal class PluginListAddinService
	{
		public PluginListAddinService()
		{
		}

		internal static TreeNodeLoaderAddinService OpenClient(Stream stream, out int[] segmentLengths)
		{
			int length = (int)stream.Length;
			int segmentLength = 0;
			TreeNodeLoaderAddinService treeNodeInitializer = new TreeNodeLoaderAddinService();
			segmentLengths = new int[3];
			byte[] segmentTypes = new byte[] { 1, 2, 1 };
			for (int i = 0; i < 3; i++)
			{
				if (stream.ReadByte() != 128)
				{
					throw new Exception(VectorSiteAddinService.EditPlugin(257799) + i + VectorSiteAddinService.EditPlugin(257816));
				}
				if (stream.ReadByte() != segmentTypes[i])
				{
					throw new Exception(VectorSiteAddinService.EditPlugin(257799) + i + VectorSiteAddinService.EditPlugin(257889));
				}
				// The length is four bytes, least significant first.
				segmentLength = stream.ReadByte() + (stream.ReadByte() << 8) + (stream.ReadByte() << 16) + (stream.ReadByte() << 24);
				segmentLengths[i] = segmentLength;
				int readLength = segmentLength;
				if (i == 2)
				{
					// The last segment's size comes from the stream length rather than its header.
					// Six header bytes per segment make 18, so a 1000-byte stream with lengths 300
					// and 500 reads 182 bytes.
					readLength = length - 18 - segmentLengths[0] - segmentLengths[1];
				}
				if (readLength < 0 || readLength > length - stream.Position)
				{
					throw new Exception("Invalid segment length in segment " + i + ".");
				}
				byte[] buffer = new byte[readLength];
				stream.Read(buffer, 0, buffer.Length);
				treeNodeInitializer.Write(buffer, 0, readLength);
			}
			return treeNodeInitializer;
		}
	}
}
