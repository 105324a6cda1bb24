/*
 * Node whose label is written with WriteRaw, so the label text goes into the XML output verbatim
 * and unescaped.
 */
namespace MivaFen.Win
{
	internal class DiskLoaderAddinService : DeviceCollectionAddinService
	{
		internal DiskLoaderAddinService(string label)
			: base(new TreeNodeTreeAddinService(VectorSiteAddinService.EditPlugin(197912)))
		{
			ChangeIcon = label;
		}

		internal override void FormatConfig(System.Xml.XmlWriter writer)
		{
			writer.WriteRaw(ChangeIcon);
		}
	}
}
