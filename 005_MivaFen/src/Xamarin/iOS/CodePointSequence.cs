/*
 * Holds code points with an OptionsInvoker; GetWords rebuilds the string with
 * Char.ConvertFromUtf32, which throws on surrogate or out-of-range values, then splits it on
 * spaces and newlines.
 */
using System.Linq;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class CodePointSequence
	{
		private int[] codePoints;
		private OptionsInvoker options;
		internal CodePointSequence(int[] codePoints, OptionsInvoker options)
		{
			this.codePoints = codePoints;
			this.options = options;
		}
		internal int[] CodePoints
		{
			get { return codePoints; }
		}
		internal OptionsInvoker Options
		{
			get { return options; }
		}
	internal string[] GetWords()
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < codePoints.Length; i++)
			{
				text.Append(System.Char.ConvertFromUtf32(codePoints[i]));
			}
			// Empty entries are dropped: {72,105,32,10,79} gives "Hi \nO" and then ["Hi","O"].
			return text.ToString().Split(new char[] { ' ', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
