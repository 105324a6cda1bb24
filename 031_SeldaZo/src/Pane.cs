/*
 * Base function whose ShowStub returns x unchanged; ConnectPath reads generator, which subclasses
 * set.
 */
namespace SeldaZo
{
	internal class Pane
	{
		protected double generator;

		internal double ConnectPath
		{
			get
			{
				return this.generator;
			}
		}

		public Pane()
		{
		}

		internal virtual double ShowStub(double x)
		{
			return x;
		}
	}
}
