/*
 * Reads a table whose header holds two ushorts and a list of offsets, then answers glyph queries
 * against it. UncheckOutline saves the start position so every offset resolves from there. It
 * loads a StubEditor only when BuildGroup is nonzero. It then reads each offset target as a count
 * followed by that many ushorts. QuoteToolbar uses the StubEditor to map each glyph to an index
 * into ChangeServer and expands the glyph into that array. CloneTextFile reports whether the
 * StubEditor knows a value.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ConnectionDesigner : DeviceSet
	{
		private ushort firstId; 
		private ushort nameDisposed;
		private StubEditor nameToken;
	 
		private ushort[][] activeData;

		public ConnectionDesigner()
		{
		}

		internal ushort ReduceLine
		{
			get { return firstId; }
			set { firstId = value; }
		}

		internal ushort BuildGroup
		{
			get { return nameDisposed; }
			set { nameDisposed = value; }
		}

		internal StubEditor EditPackage
		{
			get { return nameToken; }
			set { nameToken = value; }
		}

		internal ushort[][] ChangeServer
		{
			get { return activeData; }
			set { activeData = value; }
		}

		internal override bool CloneTextFile(int logPosition)
		{
			// RegisterSolution signals an unknown value with -1; any other result counts as true,
			// even an index beyond ChangeServer.
			if (nameToken.RegisterSolution(logPosition) == -1)
				return false;

			return true;
		}

		internal static ConnectionDesigner UncheckOutline(Stream source)
		{

			long position = source.Position;
			ConnectionDesigner gdefTable = new ConnectionDesigner();

			gdefTable.firstId = OtfTable.BuildTreeNode(source, ref gdefTable.isValid);
			gdefTable.nameDisposed = OtfTable.BuildTreeNode(source, ref gdefTable.isValid);

			ushort markGlyphSetsCount = OtfTable.BuildTreeNode(source, ref gdefTable.isValid);
			ushort[] markGlyphSetOffsets = new ushort[markGlyphSetsCount];
			OtfTable.EnableMethod(source, markGlyphSetOffsets, ref gdefTable.isValid);

			if (gdefTable.nameDisposed > 0)
			{
				// Offsets are relative to the position saved before the header was read, not to
				// the current stream position.
				source.Seek(position + gdefTable.nameDisposed, SeekOrigin.Begin);
				gdefTable.nameToken = StubEditor.UncheckOutline(source);
			}

			gdefTable.activeData = new ushort[markGlyphSetsCount][];

			for (int i = 0; i < markGlyphSetsCount; i++)
			{
				source.Seek(position + markGlyphSetOffsets[i], SeekOrigin.Begin);

				ushort glyphSetCounts = OtfTable.BuildTreeNode(source, ref gdefTable.isValid);
				gdefTable.activeData[i] = new ushort[glyphSetCounts];
				OtfTable.EnableMethod(source, gdefTable.activeData[i], ref gdefTable.isValid);
			}

			return gdefTable;
		}

		internal override ushort[] QuoteToolbar(params ushort[] glyphIds)
		{
			List<ushort> replaced = new List<ushort>(glyphIds.Length);

			// With no StubEditor loaded, the same input array is returned untouched.
			if (nameToken != null)
			{
				for (int i = 0; i < glyphIds.Length; ++i)
				{
					int replaceIndex = nameToken.RegisterSolution(glyphIds[i]);

					// One glyph can expand to several. If glyph 5 maps to index 2 and
					// ChangeServer[2] is {7, 8}, input [5] becomes [7, 8]. An empty array at that
					// index drops the glyph. Indices outside the array keep the glyph as it was.
					if (replaceIndex >= 0 && replaceIndex < activeData.Length)
					{
						replaced.AddRange(activeData[replaceIndex]);
					}
					else
					{
						replaced.Add(glyphIds[i]);
					}
				}

				glyphIds = replaced.ToArray();
			}

			return glyphIds;
		}

		public override string ToString()
		{
			return FunctionContext.SearchEditor(131576);
		}
	}
}
