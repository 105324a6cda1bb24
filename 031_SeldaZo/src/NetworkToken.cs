/*
 * Wraps a DockingPaneTable and forwards encoding records, glyph-index lookups, widths and glyph
 * building to it. GenerateXmlFile(string) must run first, because it creates the inner table that
 * every other member reads. Each call to it replaces the inner table and copies two values into
 * the base fields.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
	internal class NetworkToken : AddinScope
	{
		DockingPaneTable syncObjectDisposed;

		public NetworkToken()
			: base()
		{
		}

		internal override OtfEncodingRecordTable[] DetachReference
		{
			get
			{
				return syncObjectDisposed.DetachReference;
			}
		}

		internal DriveEditor BatchBuildConfig
		{
			// Returns the same static DriveEditor.logPosition value that DockingPaneTable's
			// constructor stores.
			get { return DriveEditor.logPosition; }
		}

		internal override OtfEncodingRecordTable HideDisk
		{
			get
			{
				return syncObjectDisposed.HideDisk;
			}
			set
			{
				syncObjectDisposed.HideDisk = value;
			}
		}

		internal bool GenerateXmlFile(string logPosition)
		{
			// A new inner table is created on every call, dropping any font loaded before.
			syncObjectDisposed = new DockingPaneTable();

			syncObjectDisposed.GenerateXmlFile(logPosition);

			this.outputHandle = syncObjectDisposed.DisconnectToolbar;
			this.queryEnabled = syncObjectDisposed.SortContext;

			// The result is true even if neither font lookup produced a glyph typeface.
			return true;
		}

		internal ActionDesigner GenerateDatabase()
		{
			ActionDesigner otfTable = null;

			// Returns null when the loaded font has no table for this value; otherwise its bytes
			// are parsed by a new ActionDesigner through a memory stream.
			OtfTable cffTable = syncObjectDisposed.ClearOutline.GetFontTable(1128678944);
			if (cffTable != null)
			{
				otfTable = new ActionDesigner();
				otfTable.GenerateXmlFile(new MemoryStream(cffTable.TableData), true);
			}

			return otfTable;
		}

		internal override int CopyTextFile(string logPosition)
		{
			return syncObjectDisposed.CopyTextFile(logPosition);
		}

		internal override int JoinFunction(int logPosition)
		{
			return syncObjectDisposed.JoinFunction(logPosition);
		}

		protected override GlyphDefinition SaveTemplate(int logPosition, double managerInitialized, ExtensibleGraphicPath pathHeader)
		{
			EmulatorAttribute cffGlyphList = new EmulatorAttribute(syncObjectDisposed);

			// Unlike DockingPaneTable.SaveTemplate, glyph 0 always becomes -1 here, whatever
			// OrderContext and ViewXmlFile hold.
			if (logPosition == 0)
				logPosition = -1;

			return cffGlyphList.SortAddin(logPosition, AttachStream.ViewXmlFile, managerInitialized, pathHeader);
		}

		internal override int LoadNetwork(int logPosition)
		{
			return syncObjectDisposed.LoadNetwork(logPosition);
		}
	}
}
