/*
 * Holds a single 512-byte array, allocated zeroed when the object is constructed.
 */
namespace MivaFen.Uwp
{
  internal class ActivitySettings
{
    internal byte[] activeCategory = new byte[512];
		public ActivitySettings()
		{
		}
	}
}
