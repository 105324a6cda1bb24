/*
 * Holds five double values in internal fields and has no behaviour of its own.
 */
namespace MivaFen.Render.Uwp
{
	class SymbolService
	{
		internal double activeCategory;
		internal double nextLine;
		internal double manager;
		internal double idToken;
		internal double userDataToken;

		public SymbolService()
		{
		}

	}



}
