/*
 * Abstract base that keeps a Network and an integer from its constructor, plus the platform
 * newline.
 */
namespace MivaFen.Uwp {
	internal abstract class DriveStream
	{


		internal Network nextContainer;


		internal int valuesMap;


		protected internal DriveStream(Network network, int value)
		{
			this.nextContainer = network;
			this.valuesMap = value;
		}


		protected internal static readonly string timer = System.Environment.NewLine;
	}
}
