/*
 * An XmlFileSet with kind code 1 and its flag set. It maps each index to a DeploymentTree
 * DisableContext entry, cast to MemorySite and wrapped in a StubHelper.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp;

internal class QueueTree : XmlFileSet
{
	private DeploymentTree versionID;

	internal QueueTree(DeploymentTree versionID)
	{
		reasonHeader = 1;
		this.versionID = versionID;
		colorInitialized = true;
	}

	internal override LineToken HideRegistry(int versionID)
	{
		return new StubHelper((MemorySite)(object)this.versionID.DeleteTextFile.DisableContext[versionID]);
	}
}
