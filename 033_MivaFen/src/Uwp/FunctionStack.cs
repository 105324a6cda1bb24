/*
 * An XmlFileSet with kind code 0 whose indices resolve to DisableContext entries of a
 * DeploymentOptions, each wrapped in a TeltanexEventArgs.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Uwp.Content;

namespace MivaFen.Uwp;

internal class FunctionStack : XmlFileSet
{
	private DeploymentOptions lastData;

	internal FunctionStack(DeploymentOptions versionID)
	{
		reasonHeader = 0;
		lastData = versionID;
		colorInitialized = false;
	}

	internal override LineToken HideRegistry(int versionID)
	{
		// A cast through object fails at runtime with InvalidCastException if the entry is not a
		// PartitionTable.
		return HideRegistry((PartitionTable)(object)lastData.DeleteTextFile.DisableContext[versionID]);
	}

	internal LineToken HideRegistry(PartitionTable versionID)
	{
		return new TeltanexEventArgs(versionID);
	}
}
