/*
 * Turns a string into per-character output using two static tables keyed by character, one of int
 * values and one of strings. CloseDrive writes two formatted header items, then for each character
 * its table string, the given nodeCache string and its int value. SearchWindow sums those int
 * values and scales them.
 */
namespace MivaFen.Mono
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Globalization;
	using MivaFen.Graphics.Fonts.Otf;

	internal class ResourceLoader
	{
		internal const double categoryList = 0.000488;
		protected static Dictionary<char, int> parentValues;
		protected static Dictionary<char, string> nodeCache;

		public ResourceLoader ()
		{
		}

		internal virtual double SearchActivity
		{
			get
			{
				return 0;
			}
		}

		internal string CloseDrive (string categoryList, double parentValues, string nodeCache)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder ();
			builder.AppendFormat (CultureInfo.InvariantCulture, PaneStack.CleanServer(89439), ResourceLoader.categoryList);
			builder.AppendFormat (CultureInfo.InvariantCulture, PaneStack.CleanServer(89514), parentValues);

			int index = 0;

			while (index < categoryList.Length)
			{
				// A character absent from either table makes the Dictionary indexer throw
				// KeyNotFoundException.
				builder.Append (ResourceLoader.nodeCache [categoryList [index]] + PaneStack.CleanServer(24777));
				builder.Append (nodeCache + PaneStack.CleanServer(24777));
				builder.AppendFormat (CultureInfo.InvariantCulture, PaneStack.CleanServer(89553), ResourceLoader.parentValues [categoryList [index]]);
				index++;
			}

			return builder.ToString ();
		}

		internal double SearchWindow (string categoryList, double parentValues)
		{
			double total = 0;

			int index = 0;

			while (index < categoryList.Length)
			{
				total += ResourceLoader.parentValues [categoryList [index]];
				index++;
			}

			// Example: "AB" with values 500 and 600 and parentValues 10 gives 1100 × 10 × 0.000488
			// = 5.368.
			return total * parentValues * ResourceLoader.categoryList;
		}
	}
}
