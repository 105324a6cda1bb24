/*
 * Loads font data from a string into a DeviceDictionary and serves the DeviceResolver members by
 * forwarding each one to that dictionary. DeleteEmulator must run first: it creates the dictionary
 * and copies its BuildView and ShowWindow into the inherited fields, and the forwarding members
 * use cancelAvailable with no null check. Glyph outlines come from DialogDictionary.
 */
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal class SolutionResolver : DeviceResolver
	{
		private DeviceDictionary cancelAvailable;

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DeployAssembly
		{
			get
			{
				return cancelAvailable.DeployAssembly;
			}
		}

		/// <summary>
		/// Returns the static TreeNodeSettings.reasonSet, so the value is the same for every
		/// instance.
		/// </summary>
		internal TreeNodeSettings CloseMethod
		{
			get
			{
				return TreeNodeSettings.reasonSet;
			}
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable RegisterVector
		{
			get
			{
				return cancelAvailable.RegisterVector;
			}
			set
			{
				cancelAvailable.RegisterVector = value;
			}
		}

		internal bool DeleteEmulator(string reasonSet)
		{
			// Each call replaces any earlier dictionary; the method returns true whatever the load
			// did.
			cancelAvailable = new DeviceDictionary();
			cancelAvailable.DeleteEmulator(reasonSet);
			previousGenerator = cancelAvailable.BuildView;
			versionInstance = cancelAvailable.ShowWindow;
			return true;
		}

		internal override int GenerateDeployment(string reasonSet)
		{
			return cancelAvailable.GenerateDeployment(reasonSet);
		}

		internal override int ListDeployment(int reasonSet)
		{
			return cancelAvailable.ListDeployment(reasonSet);
		}

		protected override GlyphDefinition RebuildConfig(int reasonSet, double wrapperSet, ExtensibleGraphicPath queryID)
		{
			DialogDictionary dialogDictionary = new DialogDictionary(cancelAvailable);
			// Index 0 is passed on as -1; every other value, negatives included, goes through
			// unchanged.
			if (reasonSet == 0)
			{
				reasonSet = -1;
			}
			return dialogDictionary.SortTeltanex(reasonSet, DisconnectFile.GeneratePackage, wrapperSet, queryID);
		}

		internal override int OpenBitmap(int reasonSet)
		{
			return cancelAvailable.OpenBitmap(reasonSet);
		}

		internal ToolboxSite ShowMenuItem()
		{
			ToolboxSite toolboxSite = null;
			// When the font has no table under this tag, the method returns null rather than an
			// empty ToolboxSite.
			MivaFen.Graphics.Fonts.Otf.OtfTable fontTable = cancelAvailable.SelectTextFile.GetFontTable(1128678944u);
			if (fontTable != null)
			{
				toolboxSite = new ToolboxSite();
				toolboxSite.DeleteEmulator(new MemoryStream(fontTable.TableData), true);
			}
			return toolboxSite;
		}
	}
}
