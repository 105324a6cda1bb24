/*
 * Static lookup data: two string tables filled through ReferenceConverter.ShowStub when the type
 * is first used, plus a set of integer constants. After that nothing here is reassigned, although
 * the array fields themselves stay writable.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class Resource
	{
		public Resource()
		{
		}

		/// <summary>
		/// 25 entries, whose ShowStub arguments rise in steps of 9 from 82460 to 82676.
		/// </summary>
		internal static string[] nodeInstance = new string[]
		{
			ReferenceConverter.ShowStub(82460),
			ReferenceConverter.ShowStub(82469),
			ReferenceConverter.ShowStub(82478),
			ReferenceConverter.ShowStub(82487),
			ReferenceConverter.ShowStub(82496),
			ReferenceConverter.ShowStub(82505),
			ReferenceConverter.ShowStub(82514),
			ReferenceConverter.ShowStub(82523),
			ReferenceConverter.ShowStub(82532),
			ReferenceConverter.ShowStub(82541),
			ReferenceConverter.ShowStub(82550),
			ReferenceConverter.ShowStub(82559),
			ReferenceConverter.ShowStub(82568),
			ReferenceConverter.ShowStub(82577),
			ReferenceConverter.ShowStub(82586),
			ReferenceConverter.ShowStub(82595),
			ReferenceConverter.ShowStub(82604),
			ReferenceConverter.ShowStub(82613),
			ReferenceConverter.ShowStub(82622),
			ReferenceConverter.ShowStub(82631),
			ReferenceConverter.ShowStub(82640),
			ReferenceConverter.ShowStub(82649),
			ReferenceConverter.ShowStub(82658),
			ReferenceConverter.ShowStub(82667),
			ReferenceConverter.ShowStub(82676)
		};

		/// <summary>
		/// Also 25 entries, so any index that is valid in nodeInstance is valid here as well. The
		/// first two arguments are the same as nodeInstance's first two, and two entries use
		/// arguments far outside the range of the rest.
		/// </summary>
		internal static string[] syncObjectList = new string[]
		{
			ReferenceConverter.ShowStub(82460),
			ReferenceConverter.ShowStub(82469),
			ReferenceConverter.ShowStub(31465),
			ReferenceConverter.ShowStub(82685),
			ReferenceConverter.ShowStub(82690),
			ReferenceConverter.ShowStub(82693),
			ReferenceConverter.ShowStub(82698),
			ReferenceConverter.ShowStub(82703),
			ReferenceConverter.ShowStub(82708),
			ReferenceConverter.ShowStub(82713),
			ReferenceConverter.ShowStub(12418),
			ReferenceConverter.ShowStub(82718),
			ReferenceConverter.ShowStub(82721),
			ReferenceConverter.ShowStub(82726),
			ReferenceConverter.ShowStub(82731),
			ReferenceConverter.ShowStub(82738),
			ReferenceConverter.ShowStub(82743),
			ReferenceConverter.ShowStub(82750),
			ReferenceConverter.ShowStub(82757),
			ReferenceConverter.ShowStub(82764),
			ReferenceConverter.ShowStub(82771),
			ReferenceConverter.ShowStub(82778),
			ReferenceConverter.ShowStub(82785),
			ReferenceConverter.ShowStub(82792),
			ReferenceConverter.ShowStub(82799)
		};

		/// <summary>
		/// generator and parentAddress have the same value, -1. As const fields, all of these are
		/// compiled into each place that uses them.
		/// </summary>
		internal const int generator = -1;

		internal const int currentManager = 63;

		internal const int parentAddress = -1;

		internal const int syncObjectLength = 61;

		internal const int childName = 125;

		internal const int keywordsHandle = 8205;

		internal const int rootGenerator = 8204;
	}
}
