/*
 * Maps character codes to decoded PdfStream objects. OpenEditor fills the map from a charProcs
 * dictionary and OpenDevice looks entries up. The inherited glyph, name and encoding hooks are
 * overridden with fixed results.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
	class MemoryDictionary: ConditionSerializer
	{
		Dictionary<int, PdfStream> namesMap;

		PdfMatrix parentQuery=new PdfMatrix();

		internal PdfMatrix BuildComponent { get { return parentQuery; } set { parentQuery = value; } }

		double[] dataLength = new double[] { 0, 0, 1, 1 };

		internal double[] SortDeployment { get { return dataLength; } set { dataLength = value; } }

		OtfEncodingRecordTable[] userDataDisposed = new OtfEncodingRecordTable[1];

		internal override OtfEncodingRecordTable[] NavigateReference
		{
			get { return userDataDisposed; }
		}

		internal MemoryDictionary() 
		{
			childWrapper = PaneHelper.lockInstance;

			namesMap = new Dictionary<int, PdfStream>();
		}

		/// <summary>
		/// Returns null for codes that have no stored stream.
		/// </summary>
		internal PdfStream OpenDevice(int name)
		{
			PdfStream ret = null;

			if (namesMap.ContainsKey(name)) ret = namesMap[name];

			return ret;
		}

		/// <summary>
		/// Code 0xF000 is mapped to 0; every other code passes through unchanged.
		/// </summary>
		internal override int ViewDeployment(int code)
		{
			if (code == 0xF000) code = 0;

			return code;
		}

		protected override Rendering.Core.Fonts.GlyphDefinition FreeTeltanex(int code, double size, Rendering.Core.ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int UnregisterGroup(string name)
		{
			return -1;
		}

		internal void OpenEditor(PdfCosDictionary charProcs)
		{
			for (int i = 0; i < nodeMap.Length; i++)
			{
				if (nodeMap[i] == null) continue;

				// The key is nodeMap[i] prefixed by ReferenceAttribute.CopyFunction(1). Entries
				// that are missing or are not streams are skipped, so codes without a stream keep
				// no map entry.
				PdfCosStream stream = charProcs[ReferenceAttribute.CopyFunction(1) + nodeMap[i]] as PdfCosStream;

				if (stream != null)
				{
					namesMap[i] = stream.DecodedStream;
				}
			}
		}
	}
}
