/*
 * Adapts a font loaded through GroupScope to the FunctionLoader interface. UpdateMemory builds the
 * GroupScope from a string and copies two of its values into inherited fields. Every later
 * override delegates to that GroupScope. LoadDialog offers a second path, wrapping the font's CFF
 * table bytes in a LineCollection when that table exists.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal class DockingPaneEventArgs : FunctionLoader
	{
		// 'CFF ' table tag
		private const int CffTableTag = 0x43464620;

		/// <summary>
		/// Created only by UpdateMemory; members that read it throw NullReferenceException if
		/// called before it.
		/// </summary>
		private GroupScope urlID;

		public DockingPaneEventArgs()
		{
		}

		internal override OtfEncodingRecordTable[] PrintAssembly
		{
			get
			{
				return this.urlID.PrintAssembly;
			}
		}

		internal AssemblyList FormatVector
		{
			get
			{
				return AssemblyList.nextPropStore;
			}
		}

		internal override OtfEncodingRecordTable LoadEmulator
		{
			get
			{
				return this.urlID.LoadEmulator;
			}
			set
			{
				this.urlID.LoadEmulator = value;
			}
		}

		internal bool UpdateMemory(string nextPropStore)
		{
			urlID = new GroupScope();

			urlID.UpdateMemory(nextPropStore);

			// Copied into the base fields so that ExtractAspect and ShowServer on this object
			// report the loaded font's values.
			this.cancelHandle = urlID.ExtractAspect;
			this.captionList = urlID.ShowServer;

			return true;
		}

		internal LineCollection LoadDialog()
		{
			LineCollection tf = null;

			// Returns null when the font has no CFF table, so the caller can keep this object
			// instead.
			OtfTable cff = urlID.BatchBuildProcess.GetFontTable(CffTableTag);

			if (cff != null)
			{
				tf = new LineCollection();
				tf.UpdateMemory(new System.IO.MemoryStream(cff.TableData), true);
			}

			return tf;
		}

		internal override int UnregisterAction(string nextPropStore)
		{
			return this.urlID.UnregisterAction(nextPropStore);
		}

		internal override int RebuildProcess(int nextPropStore)
		{
			return this.urlID.RebuildProcess(nextPropStore);
		}

		protected override GlyphDefinition SearchMethod(int nextPropStore, double currentNames)
		{
			MemoryInvoker glyf;
			glyf = new MemoryInvoker(urlID);

			// Glyph code 0 is passed on as -1; any other code goes through unchanged.
			if (nextPropStore == 0)
			{
				nextPropStore = -1;
			}

			return glyf.AllocateVector(nextPropStore, this.CheckStore.SortMethod, currentNames);
		}

		internal override int AttachNode(int nextPropStore)
		{
			return this.urlID.AttachNode(nextPropStore);
		}
	}
}
