/*
 * A font loader built without a stream. Its glyph index is the character code itself, with 0xF000
 * folded to 0. ShowResource stores a decoded stream per index by looking up each name from
 * SelectPath in a dictionary, and HideVector reads those streams back. The matrix and the
 * four-number array are plain stores.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConfigSite : ActivatorSite
	{
		Dictionary<int, PdfStream> logToken;

		PdfMatrix nextColor;

		double[] lockEnabled;

		OtfEncodingRecordTable[] nextLock;

		internal ConfigSite()
		{
			this.variable = MenuItemSettings.userDataHandle;

			this.nextColor = new PdfMatrix();
			this.lockEnabled = new double[] { 0, 0, 1.0f, 1.0f };

			this.logToken = new Dictionary<int, PdfStream>();

			// Holds one null entry, so UpdateOptions finds no table unless a caller fills the slot
			// through JoinSymbol.
			this.nextLock = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix IncreaseMemory {	get { return this.nextColor; } set { this.nextColor = value; } }

		internal double[] FormatNetwork { get { return this.lockEnabled; } set { this.lockEnabled = value; } }

		internal override OtfEncodingRecordTable[] JoinSymbol { get { return this.nextLock; } }

		internal PdfStream HideVector(int generatorCount)
		{
			PdfStream resource = null;
			if (this.logToken.ContainsKey(generatorCount))
				resource = this.logToken[generatorCount];
			return resource;
		}

		/// <summary>
		/// With the base DeleteNode, every nonzero code returns at once; 0 is retried as 0xF000,
		/// which also gives 0.
		/// </summary>
		internal override int DetachTeltanex(int nodeUsed)
		{
			// duplicate the 0 code indexed glyph
			if (nodeUsed == 0xf000)
				nodeUsed = 0x0;

			return nodeUsed;
		}

		protected override GlyphDefinition GenerateQueue(int index, double curve)
		{
			return null;
		}

		internal override int SelectDockingPane(string nodeUsed)
		{
			int glyphIndex = -1;

			return glyphIndex;
		}

		/// <summary>
		/// SelectPath must be set first, because a null array throws here. The key is the string
		/// from ContextAttribute.RegisterReference(1) followed by the name. Missing or non-stream
		/// entries are left out, so HideVector returns null for their index.
		/// </summary>
		internal void ShowResource(PdfCosDictionary charStrings)
		{
			for (int i = 0; i < this.generatorPosition.Length; i++)
			{
				if (this.generatorPosition[i] != null)
				{
					PdfCosStream stream = charStrings[ContextAttribute.RegisterReference(1) + this.generatorPosition[i]] as PdfCosStream;
					if (stream != null)
					{
						this.logToken[i] = stream.DecodedStream;
					}
				}
			}
		}
	}
}
