/*
 * Applies a table's subtables to a glyph run. AddOutline starts the work only when the table has
 * subtables and the first one has format 0. ApplyTable skips any subtable whose OrderVector does
 * not match the run's direction. For the first matching subtable with CopyQueue set, it resets
 * every glyph position once. It then sends each matching subtable to a format handler, and only
 * format 0 has its handler in this class.
 */
namespace MivaFen.Mono
{
	internal partial class DockingPaneInvoker
	{
		/// <summary>
		/// The run and options are fixed at construction; subtableIndex is reset at the start of
		/// each ApplyTable pass.
		/// </summary>
		private FormLoader options;
		private MivaFen.Graphics.Fonts.Otf.OtfFont font;
		private TeltanexTree glyphRun;
		private int subtableIndex;
		
		public DockingPaneInvoker (FormLoader options, MivaFen.Graphics.Fonts.Otf.OtfFont font, TeltanexTree glyphRun)
		{
			this.options = options;
			this.font = font;
			this.glyphRun = glyphRun;
			this.subtableIndex = 0;
		}
		internal void AddOutline (AddinEventArgs table)
		{
			// An empty PublishRegistry returns at once, so index 0 below is never read out of
			// range.
			if (table.PublishRegistry.Length != 0) {
				if (table.PublishRegistry[0].ReduceQueue == 0) {
					bool applied = ApplyTable (table);
				}
			}
		}
		private bool ApplyTable (AddinEventArgs table)
		{
			glyphRun.QuoteNode (0, -1);
			bool applied = false;
			bool positionsReset = false;
			subtableIndex = 0;
			ViewDictionary subtable = table.PublishRegistry[0];
			for (int count = table.PublishRegistry.Length, index = 0; index < count; index++) {
				subtable = table.PublishRegistry[index];
				if (PackageConverter.DeleteNode (glyphRun.AllocateMethod.firstNode) == subtable.OrderVector) {
					// When SplitServer differs from the firstNode check, the run is flipped with
					// CleanAssembly before and after the subtable call.
					bool reversed = !(subtable.SplitServer == (glyphRun.AllocateMethod.firstNode == LineInfo.nodeInstance
					|| glyphRun.AllocateMethod.firstNode == LineInfo.nodeID));
					// positionsReset is set only once, so the reset happens for the first matching
					// CopyQueue subtable and not for later ones.
					if (!positionsReset) {
						if (subtable.CopyQueue) {
							positionsReset = true;
							DialogQueue[] positions = glyphRun.ResolveAspect;
							for (int glyphCount = glyphRun.AttachConfig, i = 0; i < glyphCount; i++) {
								positions[i].ReplaceGroup = 2;
								positions[i].CloneTextFile = (short) ((glyphRun.AllocateMethod.firstNode == LineInfo.firstNode
								|| glyphRun.AllocateMethod.firstNode == LineInfo.handlerID) ? -1 : 1);
							}
						}
					}
					if (reversed)
						glyphRun.CleanAssembly ();
					applied |= ApplySubtable (subtable);
					if (reversed)
						glyphRun.CleanAssembly ();
				}
				// Counts every subtable, including skipped ones, so it follows the position in
				// PublishRegistry.
				subtableIndex++;
			}
			return applied;
		}
		private bool ApplySubtable (ViewDictionary subtable)
		{
			// Format 0 goes to the pair list and format 2 goes to DisposeMethod; any other format
			// reports false.
			byte format = subtable.ReduceQueue;
			if (format == 0)
				return ApplyPairList (subtable);
			if (format == 2)
				return DisposeMethod (subtable);
			return false;
		}
		private bool ApplyPairList (ViewDictionary subtable)
		{
			if (!this.options.GenerateImage)
				return false;
			if (subtable.SplitServer) {
				return false;
			}
			// CopyQueue becomes the override flag, so the pair values replace offsets instead of
			// being split across the pair.
			SolutionInfo pairs = new SolutionInfo (subtable, subtable.CopyQueue);
			pairs.Register (this.font, this.glyphRun, this.options.AllocateMethod, true);
			return true;
		}
	}
}
