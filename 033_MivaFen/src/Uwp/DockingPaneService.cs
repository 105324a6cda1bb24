/*
 * Adds font-scaled values from an AspectType into a DiskEventArgs record, with each field picked
 * by one bit of GenerateFunction. Bits 1 and 2 always apply. Bit 4 applies only when the
 * ReferenceSerializer flag is true. Bit 8 applies only when that flag is false, and it subtracts.
 * The method returns false in every case.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp;

internal class DockingPaneService
{
	internal static bool ConnectDatabase(ConnectionLayout versionID, AspectType lastData, DiskEventArgs colorInitialized)
	{
		bool result = false;
		short generateFunction = lastData.GenerateFunction;
		OtfFont buildAction = versionID.BuildAction;
		bool flag = ReferenceSerializer.RemoveProject(versionID.CleanServer.ShowContext.lastData);
		if ((generateFunction & 1) == 1)
		{
			colorInitialized.ClearStub += buildAction.NavigateNode(lastData.EnableLine);
		}
		if ((generateFunction & 2) == 2)
		{
			colorInitialized.SelectBitmap += buildAction.UncheckOptions(lastData.RegisterBuilder);
		}
		if ((generateFunction & 4) == 4 && flag)
		{
			colorInitialized.Allocate += buildAction.NavigateNode(lastData.InsertTextFile);
		}
		if ((generateFunction & 8) == 8 && !flag)
		{
			colorInitialized.RemoveProject -= buildAction.UncheckOptions(lastData.BatchBuildSelection);
		}
		return result;
	}
}
