/*
 * Provides a QueueCollection backed by a named ResourceContext, and forwards encoding, name and
 * code lookups to that context. RemoveIcon must be called before anything else, since it creates
 * the context that every other member relies on. Glyph outlines are built by ReferenceOptions,
 * which handles only codes below 256, matching the 256-entry name table set up at load.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using Android.Text;
using Android.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ToolboxCollection : QueueCollection
	{
		internal override OtfEncodingRecordTable[] UncheckPartition
		{
			get { return this.fontContext.UncheckPartition; }
		}
		internal override string[] NavigatePackage
		{
			get
			{
				return this.fontContext.NavigatePackage;
			}
			set
			{
				this.fontContext.NavigatePackage = value;
			}
		}

		internal void RemoveIcon(string fontName)
		{
			this.fontContext = new ResourceContext();

			// One specific requested name is replaced by another name from ClientSettings before
			// loading. All other names are passed through unchanged.
			if (fontName == ClientSettings.UnregisterIcon(44615))
			{
				fontContext.RemoveIcon(ClientSettings.UnregisterIcon(44646));
			}
			else
			{
				fontContext.RemoveIcon(fontName);
			}

			// Goes through the property, so the fresh 256-slot name array is stored on the new
			// context rather than on this object.
			this.NavigatePackage = new string[256];
			this.fontDisposed = this.fontContext.ReplaceSolution;
			this.lineAvailable = this.fontContext.TestProject;
		}

		internal ToolboxInfo SelectContext()
		{
			return null;
		}

		/// <summary>
		/// Returns the shared static ClientResolver.lastVariable instance, not a per-collection
		/// one.
		/// </summary>
		internal ClientResolver CloneToolbar
		{
			get
			{
				return ClientResolver.lastVariable;
			}
		}

		internal override int DisposeBuilder(string glyphName)
		{
			return this.fontContext.DisposeBuilder(glyphName);
		}

		internal override int QuoteOptions(int code)
		{
			return this.fontContext.QuoteOptions(code);
		}

		protected override GlyphDefinition SelectPage(int glyphCode, double width, ExtensibleGraphicPath path)
		{
			ReferenceOptions builder = new ReferenceOptions(fontContext);
			
			GlyphDefinition glyph = builder.UnregisterIcon(glyphCode, path);

			return glyph;
		}

		private ResourceContext fontContext;
	}
}
