/*
 * Plain list of field records, filled by ServerConverterAddinService's field walk.
 */
namespace MivaFen.Win
{
	internal class CommandTableAddinService : System.Collections.Generic.List<DeviceFactoryAddinService>
	{
		internal CommandTableAddinService()
		{
		}
	}
}
