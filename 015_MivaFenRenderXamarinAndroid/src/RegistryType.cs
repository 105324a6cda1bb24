namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Graphics.Text;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Rendering.Core.Unicode;
	using MivaFen.Rendering.Core.Utils;
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Services;

	/// <summary>
	/// Glyph translator that delegates to an inner font instance.
	/// </summary>
	internal class RegistryType : LineDesigner
	{
		/// <summary>
		/// Font instance.
		/// </summary>
		private ActionFactory fontInstance;

		/// <summary>
		/// Initializes a new instance of the <see cref="RegistryType"/> class.
		/// </summary>
		public RegistryType()
		{
		}

		/// <summary>
		/// Gets the cmap table.
		/// </summary>
		internal override OtfEncodingRecordTable[] JoinTeltanex
		{
			get
			{
				return this.fontInstance.JoinTeltanex;
			}
		}

		/// <summary>
		/// Gets or sets the glyph widths.
		/// </summary>
		internal override string[] LoadServer
		{
			get
			{
				return this.fontInstance.LoadServer;
			}

			set
			{
				this.fontInstance.LoadServer = value;
			}
		}

		/// <summary>
		/// Initializes the specified font.
		/// </summary>
		/// <param name="font">The font.</param>
		internal void NavigateResource(string font)
		{
			// A new inner font is created on every call, so earlier widths and tables are dropped.
			this.fontInstance = new ActionFactory();
			// The name "Symbol" is swapped for a name taken from the string table; every other
			// name is passed through unchanged.
			if (font == "Symbol")
			{
				this.fontInstance.NavigateResource(StreamSettings.UpdateDisk(44646));
			}
			else
			{
				this.fontInstance.NavigateResource(font);
			}

			// Reset after the inner font is loaded, since the setter writes through to that font.
			this.LoadServer = new string[256];
			this.activeGenerator = this.fontInstance.FormatToolbox;
			this.nameLength = this.fontInstance.CheckTeltanex;
		}

		/// <summary>
		/// Gets the font program parser.
		/// </summary>
		/// <returns>The font program parser.</returns>
		internal ToolbarSettings ExitStream()
		{
			return null;
		}

		/// <summary>
		/// Gets the current glyph node.
		/// </summary>
		internal DomainTable EditDrive
		{
			get
			{
				return DomainTable.currentNode;
			}
		}

		/// <summary>
		/// Gets the glyph index by glyph name.
		/// </summary>
		/// <param name="characterCode">The character code.</param>
		/// <returns>The glyph index.</returns>
		internal override int OrderSolution(string characterCode)
		{
			return this.fontInstance.OrderSolution(characterCode);
		}

		/// <summary>
		/// Gets the glyph index by character code.
		/// </summary>
		/// <param name="characterCode">The character code.</param>
		/// <returns>The glyph index.</returns>
		internal override int HideMethod(int characterCode)
		{
			return this.fontInstance.HideMethod(characterCode);
		}

		/// <summary>
		/// Realizes glyph definition by character code.
		/// </summary>
		/// <param name="characterCode">The character code.</param>
		/// <param name="fontSize">The font Size.</param>
		/// <param name="brush">The brush.</param>
		/// <returns>
		/// The glyph definition description.
		/// </returns>
		protected override GlyphDefinition AllocateDockingPane(int characterCode, double fontSize, ExtensibleGraphicPath brush)
		{
			// A new parser is built per glyph, so no parse state is kept between glyphs.
			ActivityResolver parser = new ActivityResolver(this.fontInstance);
			GlyphDefinition glyph = parser.UpdateDisk(characterCode, brush);
			return glyph;
		}
	}
}
