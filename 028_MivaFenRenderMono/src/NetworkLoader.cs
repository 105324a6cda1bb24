/*
 * Adapts a TeltanexType font to MenuStack. SaveAspect creates and loads the inner font and copies
 * two of its values into inherited fields, and the other members forward to it. SaveAspect must
 * run first, because every forwarding member dereferences baseFont.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	internal class NetworkLoader : MenuStack
	{
		private TeltanexType baseFont;

		public NetworkLoader()
		{
		}

		internal override OtfEncodingRecordTable[] ConnectClient
		{
			get
			{
				return this.baseFont.ConnectClient;
			}
		}

		internal override string[] SplitMenu
		{
			get
			{
				return this.baseFont.SplitMenu;
			}
			set
			{
				this.baseFont.SplitMenu = value;
			}
		}

		internal void SaveAspect(string fontName)
		{
			this.baseFont = new TeltanexType();
			// One looked-up font name is swapped for another looked-up name before loading.
			if (fontName == PartitionStream.FindBuilder(42998))
			{
				this.baseFont.SaveAspect(PartitionStream.FindBuilder(43029));
			}
			else
			{
				this.baseFont.SaveAspect(fontName);
			}
			// Replaces the inner font's name array with 256 null entries.
			this.baseFont.SplitMenu = new string[256];
			this.timerInstance = this.baseFont.RegisterDrive;
			this.activeCategory = this.baseFont.ListOptions;
		}

		internal ToolboxToken SaveOptions()
		{
			return null;
		}

		internal DockingPaneLayout UpdateMenuItem
		{
			get
			{
				return DockingPaneLayout.captionCollection;
			}
		}

		internal override int ChangeNode(string glyphName)
		{
			return this.baseFont.ChangeNode(glyphName);
		}

		internal override int LoadMemory(int code)
		{
			return this.baseFont.LoadMemory(code);
		}

		protected override GlyphDefinition ShowBookmark(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
		{
			// Makes a new builder over the inner font for each glyph request.
			DeploymentAttribute glyphBuilder = new DeploymentAttribute(this.baseFont);
			return glyphBuilder.FindBuilder(glyphIndex, path);
		}
	}
}
