/*
 * Adds font-converted offsets from a DeploymentHelper to a PaneDesigner, one for each flag bit set
 * in LoadDatabase. Bits 1 and 2 always apply. Bit 4 applies only when ConfigResolver reports true
 * for the editor's converter, and bit 8 only when it reports false; bit 8 subtracts instead of
 * adding. For example, LoadDatabase 5 updates RebuildSolution and, in the true case,
 * NavigateGroup.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class PluginDesigner
	{
		internal static bool OrderNetwork( SelectionEditor updateOptions, DeploymentHelper addOptions, PaneDesigner createOptions )
		{
			var mustUpdate = false;
			var optionValue = addOptions.LoadDatabase;
			var font = updateOptions.ExtractFile;

			var desiredParent = ConfigResolver.RebuildSolution( updateOptions.DetachQueue.CloseDialog.parentFilter );

			if((optionValue & 1) == 1)
			{
				createOptions.RebuildSolution += font.GenerateRegistry( addOptions.ProcessStub );
			}

			if((optionValue & 2) == 2)
			{
				createOptions.DisableComponent += font.UnregisterDevice( addOptions.ProcessMemory );
			}

			if((optionValue & 4) == 4)
			{
				if(desiredParent)
				{
					createOptions.NavigateGroup += font.GenerateRegistry( addOptions.DeployIcon );
				}
			}

			if((optionValue & 8) == 8)
			{
				if(!desiredParent)
				{
					createOptions.FindPane -= font.UnregisterDevice( addOptions.SearchProcess );
				}
			}

			return mustUpdate;
		}
	}
}
