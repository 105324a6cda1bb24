/*
 * Wraps a ClientLoader and forwards encoding records, glyph lookup, widths and CFF access to it.
 * Loading by name copies two metric fields from the wrapped loader. baseFont is null until
 * InsertPlugin runs, so every forwarding member depends on that call.
 */
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace SeldaZo
{
	internal class ConditionDesigner : PackageCollection
	{
		private ClientLoader baseFont;

		public ConditionDesigner()
		{
		}

		internal override OtfEncodingRecordTable[] DisposeQueue
		{
			get
			{
				return baseFont.DisposeQueue;
			}
		}

		internal DockingPaneInvoker SortReference
		{
			get
			{
				return DockingPaneInvoker.dataPosition;
			}
		}

		internal override OtfEncodingRecordTable ReplaceDeployment
		{
			get
			{
				return baseFont.ReplaceDeployment;
			}
			set
			{
				baseFont.ReplaceDeployment = value;
			}
		}

		/// <summary>
		/// Each call builds a new ClientLoader and drops the previous font. It returns true even
		/// when the name fell back to a default family.
		/// </summary>
		internal bool InsertPlugin(string fontName)
		{
			baseFont = new ClientLoader();
			baseFont.InsertPlugin(fontName);
			keywords = baseFont.FreeCommand;
			nextFilter = baseFont.LoadIcon;
			return true;
		}

		/// <summary>
		/// Returns a DiskConverter that reads the CFF table bytes from a MemoryStream. It returns
		/// null when the loaded font has no CFF table.
		/// </summary>
		internal DiskConverter DeleteReference()
		{
			DiskConverter cff = null;
			OtfTable table = baseFont.ClearRegistry.GetFontTable(0x43464620);
			if (table != null)
			{
				cff = new DiskConverter();
				cff.InsertPlugin(new MemoryStream(table.TableData), true);
			}
			return cff;
		}

		internal override int SelectTeltanex(string glyphName)
		{
			return baseFont.SelectTeltanex(glyphName);
		}

		internal override int IncreaseWindow(int value)
		{
			return baseFont.IncreaseWindow(value);
		}

		protected override GlyphDefinition CloneBookmark(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			DeviceInfo builder = new DeviceInfo(baseFont);
			// Here glyph 0 always becomes -1, whatever the ReplacePlugin flags are.
			if (glyphIndex == 0)
			{
				glyphIndex = -1;
			}
			return builder.UncheckActivity(glyphIndex, ReplacePlugin.DisposeTreeNode, size, path);
		}

		internal override int FormatLine(int glyphIndex)
		{
			return baseFont.FormatLine(glyphIndex);
		}
	}
}
