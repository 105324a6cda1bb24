/*
 * Base converter whose OrderPartition maps one byte array to another; this default returns null
 * for every input.
 */
namespace MivaFen.Inspector
{
	internal class XmlFileResolver
	{
		public XmlFileResolver()
		{
		}

		internal virtual byte[] OrderPartition(byte[] lineAvailable)
		{
			// overriden in derived classes
			return null;
		}
	}
}
