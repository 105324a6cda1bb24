/*
 * Holds three mutable ushort values, set together by the constructor and read or changed one at a
 * time through First, Second and Third.
 */
namespace MivaFen.Render.Win
{
	internal class UShortTriple
	{
        private ushort first;
        private ushort second;
        private ushort third;

		internal UShortTriple(ushort first, ushort second, ushort third)
		{
            this.first = first;
            this.second = second;
            this.third = third;
		}

		internal ushort First
		{
			get	{ return this.first; }
			set	{ this.first = value; }
		}

		internal ushort Second
		{
			get { return this.second; }
			set { this.second = value; }
		}

		internal ushort Third
		{
			get { return this.third; }
			set { this.third = value; }
		}
	}
}
