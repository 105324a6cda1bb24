/*
 * Wraps a ReferenceCollection behind the ViewAttribute overrides, forwarding lookups and glyph
 * building to it. DisposeMenu must run first, because it creates that collection and copies two of
 * its values into inherited fields. Before that, every forwarding member would dereference null.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal class DialogLoader : ViewAttribute
	{
		private ReferenceCollection keywordsCache;

		public DialogLoader()
		{
		}

		internal override OtfEncodingRecordTable[] LoadForm
		{
			get
			{
				return keywordsCache.LoadForm;
			}
		}

		internal override string[] EnableForm
		{
			get
			{
				return keywordsCache.EnableForm;
			}
			set
			{
				keywordsCache.EnableForm = value;
			}
		}

		internal void DisposeMenu(string dataHeader)
		{
			keywordsCache = new ReferenceCollection();
			// "/Lucida Console" is loaded under the name "/Courier"; every other name passes
			// through unchanged.
			if (dataHeader == "/Lucida Console")
			{
				keywordsCache.DisposeMenu("/Courier");
			}
			else
			{
				keywordsCache.DisposeMenu(dataHeader);
			}

			// Whatever EnableForm array the collection loaded is replaced by a fresh 256-entry
			// array of nulls.
			keywordsCache.EnableForm = new string[256];
			firstNode = keywordsCache.ExtractStub;
			syncObjectInstance = keywordsCache.SplitToolbox;
		}

		internal TextFileProvider PublishConfig()
		{
			return null;
		}

		protected override GlyphDefinition ProcessView(int dataHeader, double wrapperSet, ExtensibleGraphicPath variableHandle)
		{
			// A new StreamTree is built on each call, and wrapperSet is not used.
			StreamTree b = new StreamTree(keywordsCache);
			return b.UncheckTeltanex(dataHeader, variableHandle);
		}

		internal SolutionContext ExitPage
		{
			get
			{
				return SolutionContext.wrapperSet;
			}
		}

		internal override int CopyEditor(string dataHeader)
		{
			return keywordsCache.CopyEditor(dataHeader);
		}

		internal override int FreeDockingPane(int dataHeader)
		{
			return keywordsCache.FreeDockingPane(dataHeader);
		}
	}
}
