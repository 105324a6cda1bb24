/*
 * A property bag holding two long values and a long array, with no checks; the array is shared by
 * reference.
 */
namespace MivaFen.Render.Uwp
{
	internal class TeltanexProvider
	{
		public TeltanexProvider()
		{
		}

		internal long CleanSymbol {
			get {
				return x;
			}
			set {
				x = value;
			}
		}

		internal long CheckNode {
			get {
				return y;
			}
			set {
				y = value;
			}
		}

		internal long[] JoinComponent {
			get {
				return components;
			}
			set {
				components = value;
			}
		}

		private long x;

		private long y;

		private long[] components;
	}
}
