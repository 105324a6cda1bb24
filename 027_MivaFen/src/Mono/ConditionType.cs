/*
 * Stores Unicode code points with a resolver, and turns the points into words split at spaces and
 * newlines.
 */
namespace MivaFen.Mono
{
	using System;
	using System.Text;
	internal class ConditionType
	{
		private int[] codePoints;
		private MenuItemResolver resolver;

		internal ConditionType(int[] codePoints, MenuItemResolver resolver)
		{
			this.codePoints = codePoints;
			this.resolver = resolver;
		}

		internal int[] Register
		{
			get
			{
				return this.codePoints;
			}
		}

		internal MenuItemResolver DeployDatabase
		{
			get
			{
				return this.resolver;
			}
		}

		internal string[] AddOutline()
		{
			StringBuilder strB = new StringBuilder();

			for(int i = 0; i < this.codePoints.Length; i++)
			{
				strB.Append(Char.ConvertFromUtf32(this.codePoints[i]));
			}

			// Empty entries are dropped, so the points for "a  b\n" yield {"a", "b"}.
			return strB.ToString().Split(new char[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
