/*
 * Applies one lookup subtable to the item at the current position of a DatabaseToken's glyph
 * sequence. CopyQueue checks coverage, then takes the single-target path or the per-coverage path
 * based on the subtable's RegisterAddin value. Both paths hand the current item to
 * StreamInfo.SplitServer and then advance the shared SplitPartition cursor.
 */
namespace MivaFen.Mono
{
    class ProcessSettings : DomainManager
	{
		private LineSettings subtable;

		internal ProcessSettings(LineSettings subtable) : base(PluginLayout.FreeNetwork(81604))
		{
			this.subtable = subtable;
		}

		public override bool CopyQueue(DatabaseToken context)
		{
			DirectoryStream glyphs = context.DetachDirectory;

			// A coverage index of -1 means the glyph is not covered, so nothing is applied and the
			// cursor stays put.
			int coverageIndex = this.subtable.InsertTreeNode.AddNode(glyphs.TestImage().SortPath);
			if (coverageIndex == -1)
				return false;

			if (this.subtable.RegisterAddin == 1)
				return ApplyFirstFormat(context);
			else if (this.subtable.RegisterAddin == 2)
				return ApplySecondFormat(context, coverageIndex);

			return false;
		}

		private bool ApplyFirstFormat(DatabaseToken context)
		{
			DirectoryStream glyphs = context.DetachDirectory;
			// This path requires the subtable to be a StoreQueue, and every covered glyph uses its
			// one FreeStream target.
			WindowContext target = ((StoreQueue)this.subtable).FreeStream;

			StreamInfo.SplitServer(context, target, glyphs.QuoteAspect[glyphs.SplitPartition]);
			// The cursor advances only after SplitServer has run, so the next call starts at the
			// following item.
			glyphs.SplitPartition++;
			return true;
		}

		private bool ApplySecondFormat(DatabaseToken context, int coverageIndex)
		{
			DirectoryStream glyphs = context.DetachDirectory;
			ActivatorList arraySubtable = (ActivatorList)this.subtable;

			// For example, index 3 with only three AddLine entries returns false without moving
			// the cursor.
			if (coverageIndex >= arraySubtable.AddLine.Length)
			{
				return false;
			}

			WindowContext target = arraySubtable.AddLine[coverageIndex];

			StreamInfo.SplitServer(context, target, glyphs.QuoteAspect[glyphs.SplitPartition]);
			glyphs.SplitPartition++;

			return true;
		}
	}
}
