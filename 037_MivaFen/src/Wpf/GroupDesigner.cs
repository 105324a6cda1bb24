/*
 * Checks whether the current entry and a later one can be joined under a ToolbarAttribute table.
 * The current entry must be listed in AttachMenuItem. The following entry must be reachable
 * through the ServerQueue, pass AttachBuilder, be compatible in group and component, and be listed
 * in TestControl. On success the two indices select the data that SolutionStream.ConnectVector
 * applies. Once the queue is positioned, every failure calls DisablePane with a start index and
 * DetachDrive + 1 before returning false.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class GroupDesigner : ControlLayout
	{
		private ToolbarAttribute generator;

		internal GroupDesigner(ToolbarAttribute generator) : base(ReferenceConverter.ShowStub(82308))
		{
			this.generator = generator;
		}

		public override bool FindVector(RegistryQueue generator)
		{
			EditorTree reduceControl = generator.ReduceControl;
			int firstIndex = this.generator.AttachMenuItem.ViewMemory(reduceControl.BuildDialog().CleanServer);
			if (firstIndex == -1)
			{
				return false;
			}
			ServerQueue rebuildActivity = generator.RebuildActivity;
			rebuildActivity.ConnectVector(reduceControl.DetachDrive);
			// The mask -15 clears the bits worth 2, 4 and 8 in CleanPath and keeps all the others;
			// for example, 31 becomes 17.
			rebuildActivity.SearchGroup(generator.CleanPath & -15);
			int[] skipped = new int[1];
			if (!rebuildActivity.ConnectFile(skipped))
			{
				// When ConnectFile fails, skipped[0] holds the index passed to DisablePane.
				reduceControl.DisablePane(skipped[0], reduceControl.DetachDrive + 1);
				return false;
			}
			if (!reduceControl.ClearPane[rebuildActivity.RemoveStream].AttachBuilder())
			{
				reduceControl.DisablePane(rebuildActivity.RemoveStream, reduceControl.DetachDrive + 1);
				return false;
			}
			int removeStream = rebuildActivity.RemoveStream;
			int firstGroup = reduceControl.BuildDialog().FormatFunction();
			int secondGroup = reduceControl.ClearPane[removeStream].FormatFunction();
			int firstComponent = reduceControl.BuildDialog().GenerateForm();
			int secondComponent = reduceControl.ClearPane[removeStream].GenerateForm();
			// The entries match when the groups are equal and either zero or paired with equal
			// components. When the groups differ, they match if either side has a positive group
			// with component 0. Example: groups 3 and 3 with components 1 and 2 fail; groups 3 and
			// 0 with a first component of 0 pass.
			bool matches = false;
			if (firstGroup == secondGroup)
			{
				if (firstGroup == 0)
				{
					matches = true;
				}
				else if (firstComponent == secondComponent)
				{
					matches = true;
				}
			}
			else if ((firstGroup > 0 && firstComponent == 0) || (secondGroup > 0 && secondComponent == 0))
			{
				matches = true;
			}
			if (!matches)
			{
				reduceControl.DisablePane(rebuildActivity.RemoveStream, reduceControl.DetachDrive + 1);
				return false;
			}
			int secondIndex = this.generator.TestControl.ViewMemory(reduceControl.ClearPane[removeStream].CleanServer);
			if (secondIndex == -1)
			{
				reduceControl.DisablePane(rebuildActivity.RemoveStream, reduceControl.DetachDrive + 1);
				return false;
			}
			// firstIndex picks the StreamDesigner, and its AddDisk, together with secondIndex,
			// selects the TemplateSet.
			StreamDesigner toolbarState = this.generator.UnregisterFunction[firstIndex];
			int addDisk = toolbarState.AddDisk;
			TemplateSet widgetDialog = this.generator.SplitDialog(secondIndex, addDisk);
			return SolutionStream.ConnectVector(generator, toolbarState, widgetDialog, this.generator.ViewOutline[0].Length, removeStream);
		}
	}
}
