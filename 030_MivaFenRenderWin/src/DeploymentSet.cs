/*
 * Wraps a ProcessFactory that loads a font by name, and forwards glyph-id, width and encoding
 * lookups to it. After loading, it copies two of the factory's values into the inherited fields.
 * ViewMenuItem must run first, because every other member reads lastFilter, which stays null until
 * then. RebuildToolbar gives the font's CFF table, when present, as a separately parsed
 * EditorInvoker.
 */
using MivaFen.Rendering.Core.Fonts;
using System.Drawing.Drawing2D;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen;
using System.IO;
using MivaFen.Render.Win;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class DeploymentSet : DatabaseSerializer
	{
		#region Fields and Properties

		private ProcessFactory lastFilter;

		internal override OtfEncodingRecordTable[] EditContext
		{
			get { return lastFilter.EditContext; }
		}

		/// <summary>
		/// Returns the same shared static object that ProcessFactory's constructor assigns to
		/// generatorHeader.
		/// </summary>
		internal DatabaseSet FindAssistant
		{
			get { return DatabaseSet.versionAvailable; }
		}

		internal override OtfEncodingRecordTable CleanMenuItem
		{
			get { return lastFilter.CleanMenuItem; }
			set { lastFilter.CleanMenuItem = value; }
		}

		#endregion

		#region Construction

		public DeploymentSet() : base()
		{
		}

		#endregion

		#region LoadGlyphStaticData

		/// <summary>
		/// Replaces any previously loaded font with a new ProcessFactory; the result is always
		/// true.
		/// </summary>
		internal bool ViewMenuItem(string versionAvailable)
		{
			lastFilter = new ProcessFactory();
			lastFilter.ViewMenuItem(versionAvailable);

			previousLine = lastFilter.SelectDevice;
			addressList = lastFilter.CloneConnection;

			return true;
		}

		#endregion

		#region ExtractGlyphOutline

		/// <summary>
		/// Returns null when the loaded font has no CFF table; otherwise the raw table bytes are
		/// wrapped in a new MemoryStream and parsed by a fresh EditorInvoker.
		/// </summary>
		internal EditorInvoker RebuildToolbar()
		{
			EditorInvoker editorInvoker = null;
			// 'CFF ' table tag
			OtfTable cffTable = lastFilter.EnablePlugin.GetFontTable(1128678944);

			if (cffTable != null)
			{
				editorInvoker = new EditorInvoker();
				editorInvoker.ViewMenuItem(new MemoryStream(cffTable.TableData), true);
			}

			return editorInvoker;
		}

		#endregion

		#region Methods

		internal override int HideWindow(string versionAvailable)
		{
			return lastFilter.HideWindow(versionAvailable);
		}

		internal override int RegisterToolbox(int versionAvailable)
		{
			return lastFilter.RegisterToolbox(versionAvailable);
		}

		protected override GlyphDefinition CleanDatabase(int versionAvailable, double generator, ExtensibleGraphicPath parentCaption)
		{
			BuilderInvoker a = new BuilderInvoker(lastFilter);

			// Unlike ProcessFactory.CleanDatabase, code 0 becomes -1 here regardless of the
			// SplitStream.ShowDevice and InsertControl flags.
			if (versionAvailable == 0)
			{
				versionAvailable = -1;
			}

			return a.SplitDockingPane(versionAvailable, SplitStream.InsertControl, generator, parentCaption);
		}

		internal override int RebuildNetwork(int versionAvailable)
		{
			return lastFilter.RebuildNetwork(versionAvailable);
		}

		#endregion
	}
}
