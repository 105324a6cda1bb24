/*
 * Finds the current item's rule set in FindMenu through ViewNetwork and tries each rule in order
 * with DeploymentSite.AddStub, stopping at the first match. All three runs share one VectorLayout
 * instance, and the middle run starts at index 0.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ServerOptions : DeploymentSite
	{
		private PackageDesigner messageCount;

		internal ServerOptions(PackageDesigner activeOptions)
		{
			this.messageCount = activeOptions;
		}

		public override bool CheckNode(SelectionEditor activeOptions)
		{
			int index = this.messageCount.ViewNetwork.IncreaseDrive(activeOptions.DetachQueue.FreeAddin().ClearBookmark);
			if (index == -1)
			{
				return false;
			}
			DomainList.VectorLayout layout = new DomainList.VectorLayout();
			DomainSettings settings = new DomainSettings(layout, null, layout, null, layout, null);
			if (index >= this.messageCount.FindMenu.Length)
			{
				return false;
			}
			EditorStream[] rules = this.messageCount.FindMenu[index];
			return this.ExtractFile(rules, activeOptions, settings);
		}

		private bool ExtractFile(EditorStream[] activeOptions, SelectionEditor parentFilter, DomainSettings messageCount)
		{
			for (int i = 0; i < activeOptions.Length; i++)
			{
				// Each rule's FreeVector, OrderStream and FreeOutline feed the middle, preceding
				// and following runs, and ToggleDialog supplies the records applied on success.
				if (this.AddStub(parentFilter, activeOptions[i].FreeVector.Length, activeOptions[i].FreeVector, 0, activeOptions[i].OrderStream, activeOptions[i].OrderStream.Length, activeOptions[i].FreeOutline, activeOptions[i].FreeOutline.Length, activeOptions[i].ToggleDialog, messageCount))
				{
					return true;
				}
			}
			return false;
		}
	}
}
