/*
 * Checks whether the glyph at the buffer's current position can attach to an earlier candidate
 * glyph and, if so, passes the positioning to ComponentQueue.CheckSelection. The current glyph
 * must appear in one table of lookup. The iterator then picks a candidate, which must pass a
 * check, an identifier comparison and a lookup in a second table. Every rejection after the
 * iterator runs calls FormatVector up to one past the current position.
 */
namespace MivaFen.Win
{
	using Graphics.Fonts.Otf;

	internal class ComponentList : PluginEditor
	{
		internal ComponentList(VectorQueue lookup) : base(DeploymentList.DeleteControl(82193))
		{
			this.lookup = lookup;
		}

		public override bool FormatGroup(FunctionInvoker context)
		{
			MethodSerializer buffer = context.EnableDevice;
			int markIndex = this.lookup.DeleteMemory.SplitNode(buffer.DeleteRegistry().ViewSelection);
			if (markIndex == -1)
			{
				return false;
			}
			ConditionFactory iterator = context.LoadPath;
			iterator.CheckSelection(buffer.FreePartition);
			// -15 clears the bits worth 2, 4 and 8, so flags of 15 become 1.
			iterator.EnableEmulator(context.FindProcess & -15);
			// One-slot array that AddDomain fills when it fails; its value is where the
			// FormatVector range starts.
			int[] unsafeTo = new int[1];
			if (!iterator.AddDomain(unsafeTo))
			{
				buffer.FormatVector(unsafeTo[0], buffer.FreePartition + 1);
				return false;
			}
			if (!buffer.JoinForm[iterator.Allocate].DisposeStore())
			{
				buffer.FormatVector(iterator.Allocate, buffer.FreePartition + 1);
				return false;
			}
			int previous = iterator.Allocate;
			int firstId = buffer.DeleteRegistry().ExtractTemplate();
			int secondId = buffer.JoinForm[previous].ExtractTemplate();
			int firstComponent = buffer.DeleteRegistry().RegisterEmulator();
			int secondComponent = buffer.JoinForm[previous].RegisterEmulator();
			bool matches = false;
			// A match needs both identifiers zero, or equal nonzero identifiers with the same
			// component, or either side with a positive identifier and component 0. For example,
			// firstId 3, firstComponent 0 and secondId 5 match.
			if (firstId == secondId)
			{
				if (firstId == 0)
				{
					matches = true;
				}
				else if (firstComponent == secondComponent)
				{
					matches = true;
				}
			}
			else if ((firstId > 0 && firstComponent == 0) || (secondId > 0 && secondComponent == 0))
			{
				matches = true;
			}
			if (!matches)
			{
				buffer.FormatVector(iterator.Allocate, buffer.FreePartition + 1);
				return false;
			}
			int secondMarkIndex = this.lookup.ExitMethod.SplitNode(buffer.JoinForm[previous].ViewSelection);
			if (secondMarkIndex == -1)
			{
				buffer.FormatVector(iterator.Allocate, buffer.FreePartition + 1);
				return false;
			}
			StreamResolver markRecord = this.lookup.DeployConnection[markIndex];
			int markClass = markRecord.FindLine;
			// The class from the first table's record picks which anchor of the candidate's entry
			// is used.
			DeviceInfo anchor = this.lookup.NavigateContext(secondMarkIndex, markClass);
			return ComponentQueue.CheckSelection(context, markRecord, anchor, this.lookup.UpdateResource[0].Length, previous);
		}

		private VectorQueue lookup;
	}
}
