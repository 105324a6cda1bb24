/*
 * Tests whether the item at the current position can be paired with another item found by stepping
 * CleanSolution from it. Both items need an index in their lookup tables (OrderDrive and
 * AttachDockingPane) and must pass a DisableStub/ListQueue match; the pairing itself is then
 * delegated to CommandContext.SplitContext. After the first lookup, each failure records a
 * position through SelectDatabase before returning false.
 */
namespace MivaFen.Uwp
{
	internal class ActionTree : PluginService
	{
		private OptionsList nameMap;

		internal ActionTree(OptionsList nameMap) : base("MarkToMarkAttachment")
		{
			this.nameMap = nameMap;
		}

		/// <summary>
		/// The parameter shadows the field: this.nameMap is the OptionsList given to the
		/// constructor.
		/// </summary>
		public override bool CheckNode(ActionStack nameMap)
		{
			ToolbarAttribute editSelection = nameMap.EditSelection;
			int num = this.nameMap.OrderDrive.EnableServer(editSelection.AllocateStore().ExitTextFile);
			if (num == -1)
			{
				return false;
			}
			TextFileSite cleanSolution = nameMap.CleanSolution;
			cleanSolution.SplitContext(editSelection.SplitToolbox);
			// Masking with -15 clears the bits worth 2, 4 and 8 and keeps the rest, so 0x1F
			// becomes 0x11.
			cleanSolution.LoadRegistry(nameMap.PrintIcon & -15);
			int[] array = new int[1];
			if (!cleanSolution.DisconnectGroup(array))
			{
				editSelection.SelectDatabase(array[0], editSelection.SplitToolbox + 1);
				return false;
			}
			if (!editSelection.ShowBitmap[cleanSolution.ReplaceAspect].DisconnectAssembly())
			{
				editSelection.SelectDatabase(cleanSolution.ReplaceAspect, editSelection.SplitToolbox + 1);
				return false;
			}
			bool flag = false;
			int replaceAspect = cleanSolution.ReplaceAspect;
			int num2 = editSelection.AllocateStore().DisableStub();
			int num3 = editSelection.ShowBitmap[replaceAspect].DisableStub();
			int num4 = editSelection.AllocateStore().ListQueue();
			int num5 = editSelection.ShowBitmap[replaceAspect].ListQueue();
			// A pair is accepted in three cases: both DisableStub values are equal and zero; they
			// are equal and the ListQueue values are equal too; or they differ while one side has
			// a positive DisableStub with ListQueue 0. For example, 2/2 with ListQueue 1/3 is
			// rejected.
			if (num2 == num3)
			{
				if (num2 == 0)
				{
					flag = true;
				}
				else if (num4 == num5)
				{
					flag = true;
				}
			}
			else if ((num2 > 0 && num4 == 0) || (num3 > 0 && num5 == 0))
			{
				flag = true;
			}
			if (!flag)
			{
				editSelection.SelectDatabase(cleanSolution.ReplaceAspect, editSelection.SplitToolbox + 1);
				return false;
			}
			int num6 = this.nameMap.AttachDockingPane.EnableServer(editSelection.ShowBitmap[replaceAspect].ExitTextFile);
			if (num6 == -1)
			{
				editSelection.SelectDatabase(cleanSolution.ReplaceAspect, editSelection.SplitToolbox + 1);
				return false;
			}
			ConditionStream conditionStream = this.nameMap.QuoteSolution[num];
			int replaceDisk = conditionStream.ReplaceDisk;
			TemplateEventArgs templateEventArgs = this.nameMap.ExtractTeltanex(num6, replaceDisk);
			return CommandContext.SplitContext(nameMap, conditionStream, templateEventArgs, this.nameMap.OrderQueue[0].Length, replaceAspect);
		}
	}
}
