/*
 * Holds a miter limit, read through JoinSymbol, and a scale factor, read through CheckStub, with
 * no logic beyond getting and setting them.
 */
namespace MivaFen.Render.Win
{
	internal class XmlFileFactory
	{
		internal double JoinSymbol
		{
			get
			{
				return this.miterLimit;
			}
			set
			{
				this.miterLimit = value;
			}
		}

		internal double CheckStub
		{
			get
			{
				return this.scaleFactor;
			}
			set
			{
				this.scaleFactor = value;
			}
		}

		/// <summary>
		/// Both values stay 0 until they are set.
		/// </summary>
		internal XmlFileFactory()
		{
		}

		internal XmlFileFactory(double miterLimit, double scaleFactor)
		{
			this.miterLimit = miterLimit;
			this.scaleFactor = scaleFactor;
		}

		private double miterLimit;

		private double scaleFactor;
	}
}
