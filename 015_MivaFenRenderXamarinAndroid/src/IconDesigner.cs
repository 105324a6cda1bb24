/*
 * Holds two long values and an array of longs, each kept in a private field and exposed through a
 * read-write property with no validation.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class IconDesigner
	{
		internal long ReduceOutline
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value;
			}
		}

		internal long ConnectServer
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

		internal long[] ChangePage
		{
			get
			{
				return this.entries;
			}
			set
			{
				this.entries = value;
			}
		}

		private long position;

		private long length;

		private long[] entries;
	}
}
