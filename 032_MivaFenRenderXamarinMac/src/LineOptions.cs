/*
 * Stands in for a PDF font whose program is not embedded: it loads an installed font through
 * EditorAttribute and forwards the cmap list, glyph names, Unicode lookups and outline building to
 * it. UpdateImage must run first, because it creates the wrapped font and every forwarding member
 * reads that field. Glyph outlines reach callers through the base class cache, which calls
 * DeployProcess once per glyph id.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Representation is PDF font that is not embedded
	/// </summary>
	internal class LineOptions : EditorSet
	{

		/// <summary>
		/// Wrapped installed font; it stays null until UpdateImage runs, so the forwarding members
		/// throw if they are used before then.
		/// </summary>
		EditorAttribute m_T0Font;
		public LineOptions()
		{


		}

		//Unicode cmaps extracted from font
		internal override OtfEncodingRecordTable[] FreeDockingPane
		{
			get
			{
				return m_T0Font.FreeDockingPane;
			}
		}

		internal override string[] TestSymbol
		{
			get
			{
				return m_T0Font.TestSymbol;
			}
			set
			{
				m_T0Font.TestSymbol = value;
			}
		}

		internal void UpdateImage(string fontName) //local font not embedded, only system present in viewer available
		{

			this.m_T0Font = new EditorAttribute();
			// One specific requested name is loaded under a different installed name; every other
			// name is passed through unchanged.
			if (fontName == ServerFactory.InsertToolbox(44615))
			{
				this.m_T0Font.UpdateImage(ServerFactory.InsertToolbox(44646));
			}
			else
			{
				this.m_T0Font.UpdateImage(fontName);
			}
			// A fresh 256-entry glyph name table replaces whatever the installed font loaded.
			this.m_T0Font.TestSymbol = new string[256];
			// These values are copied into the base fields so the base-class properties report the
			// wrapped font's table count and bounding box.
			m_NumOfTables = this.m_T0Font.QuoteActivator;
			m_FontBBox = this.m_T0Font.BatchBuildCommand;
		}

		internal ServerSet CheckAddin()
		{

			return null;

		}

		internal DirectorySet SortView
		{
			get
			{
				return DirectorySet.nextOptions;
			}
		}

		internal override int ShowClient(string unicode)
		{
			return this.m_T0Font.ShowClient(unicode);
		}

		internal override int LoadTextFile(int code)
		{
			return this.m_T0Font.LoadTextFile(code);
		}

		protected override GlyphDefinition DeployProcess(int code, double size, ExtensibleGraphicPath path)
		{
			// A new provider is built for each call; results are cached by glyph id in the base
			// class.
			TeltanexProvider outlineProvider = new TeltanexProvider(this.m_T0Font);
			return outlineProvider.InsertToolbox(code, path);
		}
	}
}
