/*
 * Base type whose ReduceSymbol overloads return null unless a subclass overrides the ranged
 * overload.
 */
namespace MivaFen.Xamarin.Mac
{
	abstract class DomainType
	{
		protected DomainType()
		{
		}

		internal byte[] ReduceSymbol(byte[] dataBytes)
		{
			return ReduceSymbol(dataBytes, 0, dataBytes.Length);
		}

		internal virtual byte[] ReduceSymbol(byte[] dataBytes, int offset, int length)
		{
			return null;
		}
	}
}
