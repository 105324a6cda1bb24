/*
 * Virtual byte-array hooks whose defaults return null and int.MaxValue.
 */
namespace MivaFen.Xamarin.Mac
{
	class Disk
	{
		public Disk()
		{
		}

		virtual internal byte[] GeneratePlugin(byte[] data)
		{
			return null;
		}

		virtual internal int DetachQueue(byte[] data)
		{
			return int.MaxValue;
		}
	}
}
