/*
 * An immutable red, green and blue byte triple; ToString formats the three channels with a format
 * string fetched from DirectorySet.TestPartition.
 */
namespace MivaFen.View.Wpf
{
	internal struct DialogSet
	{
		private readonly byte r;
		private readonly byte g;
		private readonly byte b;

		internal DialogSet(byte r, byte g, byte b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public byte R
		{
			get { return r; }
		}

		public byte G
		{
			get { return g; }
		}

		public byte B
		{
			get { return b; }
		}

		public override string ToString()
		{
			return string.Format(DirectorySet.TestPartition(8351), r, g, b);
		}
	}

}
