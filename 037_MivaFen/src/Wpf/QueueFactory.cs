/*
 * Runs the subtables of one table against the buffer. ProcessSelection acts only when the table
 * has subtables and the first one is format 0. ApplyTable then visits every subtable and keeps
 * those whose direction flag matches the buffer's orientation. It may reset glyph positions once
 * before dispatching each kept subtable on its format. Format 0 builds a BookmarkInfo that applies
 * pair values with scaling on, and format 2 goes to PublishComponent. The returned flag reports
 * whether any subtable was applied.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
	internal partial class QueueFactory
	{
		private readonly ProcessType settings;
		private readonly OtfFont font;
		private readonly BuilderStream buffer;
		private int subtableIndex;
		public QueueFactory(ProcessType settings, OtfFont font, BuilderStream buffer)
		{
			this.settings = settings;
			this.font = font;
			this.buffer = buffer;
			subtableIndex = 0;
		}
		internal void ProcessSelection(GroupLoader table)
		{
			// Empty tables, and tables whose first subtable is not format 0, are ignored entirely.
			if (table.BuildDrive.Length != 0)
			{
				if (table.BuildDrive[0].ReduceLine == 0)
				{
					ApplyTable(table);
				}
			}
		}
		private bool ApplyTable(GroupLoader table)
		{
			buffer.AddAssembly(0, -1);
			bool applied = false;
			bool positionsReset = false;
			subtableIndex = 0;
			// The index is a field so it stays readable after the loop; each pass uses
			// BuildDrive[subtableIndex].
			for (int count = table.BuildDrive.Length; subtableIndex < count; ++subtableIndex)
			{
				MenuSettings subtable = table.BuildDrive[subtableIndex];
				if (CommandSet.PrintDisk(buffer.UncheckMethod.managerInitialized) == subtable.CleanConnection)
				{
					// reverse is true when the subtable's ResolveToolbar flag disagrees with
					// whether the direction is pathHeader or lockMap.
					bool reverse = !(subtable.ResolveToolbar == (buffer.UncheckMethod.managerInitialized == SelectionSet.pathHeader || buffer.UncheckMethod.managerInitialized == SelectionSet.lockMap));
					// This reset happens at most once per table, at the first kept subtable with
					// ViewStream set.
					if (!positionsReset && subtable.ViewStream)
					{
						positionsReset = true;
						ResourceTable[] positions = buffer.DetachOutline;
						for (int x = 0, y = buffer.ViewXmlFile; x < y; ++x)
						{
							positions[x].RegisterMemory = 2;
							positions[x].TestAssembly = (short)(buffer.UncheckMethod.managerInitialized == SelectionSet.managerInitialized || buffer.UncheckMethod.managerInitialized == SelectionSet.firstWindow ? -1 : 1);
						}
					}
					if (reverse)
					{
						// The buffer call is made both before and after the subtable, so the
						// subtable runs between the two calls.
						buffer.UncheckAssistant();
					}
					applied |= ApplySubtable(subtable);
					if (reverse)
					{
						buffer.UncheckAssistant();
					}
				}
			}
			return applied;
		}
		private bool ApplySubtable(MenuSettings subtable)
		{
			byte format = subtable.ReduceLine;
			// Any format other than 0 or 2 counts as not applied.
			if (format != 0 && format != 2)
			{
				return false;
			}
			return format == 0 ? ApplyFormat0(subtable) : PublishComponent(subtable);
		}
		private bool ApplyFormat0(MenuSettings subtable)
		{
			if (!settings.RebuildTeltanex)
			{
				return false;
			}
			if (subtable.ResolveToolbar)
			{
				return false;
			}
			var kerner = new BookmarkInfo(subtable, subtable.ViewStream);
			kerner.SortAddin(font, buffer, settings.UncheckMethod, true);
			return true;
		}
	}
}
