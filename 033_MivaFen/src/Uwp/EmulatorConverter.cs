/*
 * Finds the current item's index in ExtractMemory and picks the matching group of DialogSerializer
 * rules from InsertCondition. It tries those rules in order and succeeds on the first one that
 * BatchBuildComponent accepts.
 */
namespace MivaFen.Uwp
{
	internal class EmulatorConverter : MenuSerializer
	{
		private ServerCollection containerInstance;

		internal EmulatorConverter(ServerCollection nameMap)
		{
			this.containerInstance = nameMap;
		}

		public override bool CheckNode(ActionStack nameMap)
		{
			int num = this.containerInstance.ExtractMemory.EnableServer(nameMap.EditSelection.AllocateStore().ExitTextFile);
			if (num == -1)
			{
				return false;
			}
			OptionsQueue.ReferenceDictionary referenceDictionary = new OptionsQueue.ReferenceDictionary();
			// One ReferenceDictionary fills all three non-null slots of the DriveProvider, so
			// every rule tried below shares it.
			DriveProvider driveProvider = new DriveProvider(referenceDictionary, null, referenceDictionary, null, referenceDictionary, null);
			// An index past the end of InsertCondition returns false instead of throwing.
			if (num >= this.containerInstance.InsertCondition.Length)
			{
				return false;
			}
			DialogSerializer[] array = this.containerInstance.InsertCondition[num];
			return this.ShowStub(array, nameMap, driveProvider);
		}

		private bool ShowStub(DialogSerializer[] nameMap, ActionStack currentHandler, DriveProvider containerInstance)
		{
			// Earlier rules win, and an empty group returns false.
			for (int i = 0; i < nameMap.Length; i++)
			{
				if (BatchBuildComponent(currentHandler, nameMap[i].BatchBuildView.Length, nameMap[i].BatchBuildView, 0, nameMap[i].DisconnectTemplate, nameMap[i].DisconnectTemplate.Length, nameMap[i].BuildLine, nameMap[i].BuildLine.Length, nameMap[i].DeployEditor, containerInstance))
				{
					return true;
				}
			}
			return false;
		}
	}
}
