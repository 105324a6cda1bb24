/*
 * Mutable pair of ints that start at zero, exposed without checks as ConnectPath and SortImage.
 */
namespace MivaFen.Wpf
{
	internal class IconContext
	{
		public IconContext()
		{
		}

		internal int ConnectPath
		{
			get
			{
				return this.generator;
			}
			set
			{
				this.generator = value;
			}
		}

		internal int SortImage
		{
			get
			{
				return this.currentManager;
			}
			set
			{
				this.currentManager = value;
			}
		}

		private int generator;

		private int currentManager;
	}
}
