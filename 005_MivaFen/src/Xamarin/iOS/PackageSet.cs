/*
 * Provides an ActionStack whose two overrides consult the CommandOptions given at construction.
 * ProcessDockingPane accepts only when RebuildTextFile is 1 and the first ShowQueue entry passes
 * ExtractToolbar. SplitStore finds an index with ChangeImage and passes the matching ToggleIcon
 * array to ClosePane.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class PackageSet : ActionStack
	{
		private CommandOptions lastNames;

		internal PackageSet(CommandOptions previousOutput)
		{
			this.lastNames = previousOutput;
		}

		public override bool ProcessDockingPane(VectorContext previousOutput)
		{
			return (int)previousOutput.RebuildTextFile == 1 && this.lastNames.AttachCommand.ExtractToolbar(previousOutput.ShowQueue[0]);
		}

		public override bool SplitStore(BookmarkTree previousOutput)
		{
			int index = this.lastNames.AttachCommand.ChangeImage(previousOutput.CleanAssistant.AllocateComponent().DetachMenuItem);
			// -1 means no match, and the short-circuit keeps ToggleIcon from being indexed with
			// it.
			return index != -1 && this.ClosePane(previousOutput, this.lastNames.ToggleIcon[index]);
		}

		private bool ClosePane(BookmarkTree previousOutput, int[] activeLock)
		{
			int count = activeLock.Length;
			// One entry is applied directly, none calls DeleteDevice, and more are applied one by
			// one below.
			if (count == 1)
			{
				previousOutput.DeployForm(activeLock[0]);
				return true;
			}
			if (count == 0)
			{
				previousOutput.CleanAssistant.DeleteDevice();
				return true;
			}
			// Flag 2 goes to every EnablePlugin call when ClearActivator holds, otherwise 0.
			int flags = previousOutput.CleanAssistant.AllocateComponent().ClearActivator() ? 2 : 0;
			int reference = previousOutput.CleanAssistant.AllocateComponent().CloseReference();
			for (int i = 0; i < count; i++)
			{
				// SearchMemory is called for each index only when CloseReference returned 0.
				if (reference == 0)
				{
					previousOutput.CleanAssistant.AllocateComponent().SearchMemory((uint)i);
				}
				previousOutput.EnablePlugin((uint)activeLock[i], (uint)flags);
			}
			previousOutput.CleanAssistant.TestDevice();
			return true;
		}
	}
}
