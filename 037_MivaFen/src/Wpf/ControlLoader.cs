/*
 * Replaces the current glyph with the int sequence that ShowDeployment holds for its coverage
 * index. ShowCondition only accepts a context with exactly one value, and that value must pass the
 * EditPackage check.
 */
namespace MivaFen.Wpf
{
	class ControlLoader : EditorManager
	{
		DirectoryEditor subtable;

		internal ControlLoader(DirectoryEditor subtable)
			: base()
		{
			this.subtable = subtable;
		}

		public override bool ShowCondition(NetworkTable context)
		{
			if (context.BatchBuildPage == 1)
			{
				return this.subtable.EditPackage.CloneTextFile(context.ProcessAssistant[0]);
			}

			return false;
		}

		public override bool ProcessSelection(RegistryEventArgs context)
		{
			int coverageIndex = this.subtable.EditPackage.RegisterSolution(context.CleanBuilder.ListStream().ListCondition);

			if (coverageIndex == -1)
				return false;

			if (coverageIndex >= this.subtable.ShowDeployment.Length)
				return false;

			return ApplySequence(context, this.subtable.ShowDeployment[coverageIndex]);
		}

		private bool ApplySequence(RegistryEventArgs context, int[] sequence)
		{
			int count = sequence.Length;

			// A single value is a plain replacement through ProcessRegistry. An empty sequence
			// calls JoinStream on the buffer and emits nothing.
			if (count == 1)
			{
				context.ProcessRegistry(sequence[0]);
				return true;
			}
			else if (count == 0)
			{
				context.CleanBuilder.JoinStream();
				return true;
			}
			else
			{
				// Every emitted value gets flags 2 when SavePlugin is true for the current glyph.
				// When that glyph's CleanWindow is zero, output i first gets FindDeployment(i).
				// For {5,6,7} that is three DisposeResource calls with i 0, 1 and 2, then one
				// EnableTextFile.
				int flags = context.CleanBuilder.ListStream().SavePlugin() ? 2 : 0;
				int ligatureId = context.CleanBuilder.ListStream().CleanWindow();

				for (int i = 0; i < count; i++)
				{
					if (ligatureId == 0)
					{
						context.CleanBuilder.ListStream().FindDeployment(i);
					}
					context.DisposeResource(sequence[i], flags);
				}

				context.CleanBuilder.EnableTextFile();

				return true;
			}
		}
	}
}
