/*
 * Holds a mutable offset, a length and an array of long values behind internal properties, with no
 * validation or state derived from them.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class AspectInfo
	{
		private long offset;

		private long length;

		private long[] values;

		public AspectInfo()
		{
		}

		internal long ReplaceAddin
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		internal long RemoveForm
		{
			get
			{
				return this.length;
			}
			set
			{
				this.length = value;
			}
		}

		internal long[] SortIcon
		{
			get
			{
				return this.values;
			}
			set
			{
				this.values = value;
			}
		}
	}
}
