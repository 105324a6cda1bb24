/*
 * Wraps a MenuConverter and forwards the DiskStack overrides, lookups and glyph building to it.
 * ExitDialog creates the converter, so it must run before any member that reads it, or that member
 * dereferences null.
 */
namespace MivaFen.Render.Mono
{
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Services;


	internal class ConnectionManager : DiskStack
	{
		private MenuConverter converter;

		public ConnectionManager()
		{
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] LoadQueue
		{
			get { return this.converter.LoadQueue; }
		}

		internal override string[] RegisterDrive
		{
			get { return this.converter.RegisterDrive; }
			set { this.converter.RegisterDrive = value; }
		}

		internal void ExitDialog(string assetCache)
		{
			this.converter = new MenuConverter();

			// When the argument equals the string from StreamSet.ExitXmlFile(42998), the string
			// from ExitXmlFile(43029) is passed on instead.
			if (assetCache == StreamSet.ExitXmlFile(42998))
			{
				this.converter.ExitDialog(StreamSet.ExitXmlFile(43029));
			}
			else
			{
				this.converter.ExitDialog(assetCache);
			}

			// Replaces the converter's drive array with 256 empty entries, then copies two
			// converter values into the inherited fields.
			this.converter.RegisterDrive = new string[256];
			this.uriPosition = this.converter.GenerateDomain;
			this.rootId = this.converter.GenerateOutline;
		}

		internal DriveSite PublishToolbar()
		{
			return null;
		}

		internal ToolboxAttribute BatchBuildIcon
		{
			get { return ToolboxAttribute.fontHeader; }
		}

		internal override int AttachCondition(string assetCache)
		{
			return this.converter.AttachCondition(assetCache);
		}

		internal override int UpdateSolution(int assetCache)
		{
			return this.converter.UpdateSolution(assetCache);
		}

		/// <summary>
		/// Builds a fresh BookmarkQueue around the current converter on every call; fontSize is not
		/// used.
		/// </summary>
		protected override GlyphDefinition OrderTeltanex(int id, double fontSize, ExtensibleGraphicPath subcache)
		{
			BookmarkQueue queue = new BookmarkQueue(this.converter);
			return queue.ExitXmlFile(id, subcache);
		}
	}
}
