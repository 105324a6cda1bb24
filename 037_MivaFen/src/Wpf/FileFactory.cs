/*
 * A DomainLayout rule set. It uses the current entry's CleanServer to pick a row of ClientStack
 * rules from the PackageFactory's DeployDatabase, then tries each rule through the inherited
 * HideWindow matcher and succeeds on the first match. All three serializer slots of the context
 * share one IconSerializer instance.
 */
namespace MivaFen.Wpf
{
	internal class FileFactory : DomainLayout
	{
		internal FileFactory(PackageFactory generator)
		{
			this.parentAddress = generator;
		}

		public override bool FindVector(RegistryQueue generator)
		{
			int index = this.parentAddress.RebuildMemory.ViewMemory(generator.ReduceControl.BuildDialog().CleanServer);
			if (index == -1)
			{
				return false;
			}
			DialogSerializer.IconSerializer serializer = new DialogSerializer.IconSerializer();
			ConfigContext context = new ConfigContext(serializer, null, serializer, null, serializer, null);
			// An index can be valid for RebuildMemory yet lie past the end of DeployDatabase, so
			// it is bounds-checked before it is used.
			if (index >= this.parentAddress.DeployDatabase.Length)
			{
				return false;
			}
			ClientStack[] rules = this.parentAddress.DeployDatabase[index];
			return this.ClosePage(rules, generator, context);
		}

		/// <summary>
		/// Rules are tried in array order, and an empty row gives false.
		/// </summary>
		private bool ClosePage(ClientStack[] generator, RegistryQueue currentManager, ConfigContext parentAddress)
		{
			for (int i = 0; i < generator.Length; i++)
			{
				if (this.HideWindow(currentManager, generator[i].DeployBitmap.Length, generator[i].DeployBitmap, 0, generator[i].TestTemplate, generator[i].TestTemplate.Length, generator[i].ToggleAspect, generator[i].ToggleAspect.Length, generator[i].AllocateStream, parentAddress))
				{
					return true;
				}
			}
			return false;
		}

		private PackageFactory parentAddress;
	}
}
