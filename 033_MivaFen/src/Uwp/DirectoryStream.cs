/*
 * A DriveLayout flagged as a container with kind 1. CheckNode wraps the held converter's indexed
 * table entry in a DiskSite.
 */
namespace MivaFen.Uwp;

internal class DirectoryStream : DriveLayout
{
	private RegistryConverter nameMap;

	internal DirectoryStream(RegistryConverter nameMap)
	{
		base.pathMap = 1;
		this.nameMap = nameMap;
		base.containerInstance = true;
	}

	internal override TextFileContext CheckNode(int nameMap)
	{
		return new DiskSite((AssistantTree)(object)this.nameMap.OrderEditor.BatchBuildBitmap[nameMap]);
	}
}
