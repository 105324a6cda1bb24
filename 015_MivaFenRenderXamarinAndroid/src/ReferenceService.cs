/*
 * Adapts a DirectoryHelper font to the EmulatorSettings base by forwarding glyph lookups and
 * outline building to it. SearchSolution must run first, because every other member dereferences
 * the font it creates. It loads the named font, swapping one particular name for another. It also
 * sets PublishPartition to 256 entries and copies ShowWindow and UpdateConnection into the
 * inherited fields.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ReferenceService : EmulatorSettings
	{
		private DirectoryHelper font;
		
		public ReferenceService() {}

		internal override OtfEncodingRecordTable[] ReplaceLine {
			get { return this.font.ReplaceLine; }
		}
		
		internal override string[] PublishPartition
		{
			get { return this.font.PublishPartition; }
			set { this.font.PublishPartition = value; }
		}
		
		internal void SearchSolution(string fontName)
		{
			this.font = new DirectoryHelper();
			if (fontName == AspectCollection.DetachAction(44615))
			{
				this.font.SearchSolution(AspectCollection.DetachAction(44646));
			}
			else
			{
				this.font.SearchSolution(fontName);
			}
			this.font.PublishPartition = new string[256];
			colorPosition = this.font.ShowWindow;
			currentFilter = this.font.UpdateConnection;
		}
		
		internal AssemblyContext ProcessTeltanex()
		{
			return null;
		}
		
		internal TreeNodeConverter DisableDockingPane {
			get {return TreeNodeConverter.nextReason;}
		}
		
		internal override int DisconnectNetwork(string glyphName)
		{
			return this.font.DisconnectNetwork(glyphName);
		}

		internal override int JoinControl(int code)
		{
			return this.font.JoinControl(code);
		}
		
		/// <summary>
		/// Builds the glyph through Stub from the font's stored outline for code; the width
		/// argument is not used.
		/// </summary>
		protected override GlyphDefinition DisableMemory(int code, double width, ExtensibleGraphicPath path)
		{
			var builder = new Stub(this.font);

			var glyph = builder.DetachAction(code, path);

			return glyph;
		}
	}
}
