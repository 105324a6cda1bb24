/*
 * Base encoder whose defaults return null data and int.MaxValue length.
 */
namespace MivaFen.Wpf
{
	internal class BuilderType
	{
		public BuilderType()
		{
		}
		
		internal virtual byte[] OrderMemory(byte[] pData)
		{
			return null;
		}

		internal virtual int ViewDomain(byte[] pData)
		{
			return int.MaxValue;
		}
	}
}
