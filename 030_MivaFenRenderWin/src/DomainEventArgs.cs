/*
 * Maps a horizontal run of count pixels through a matrix and keeps the mapped x and y as two
 * NetworkInfo steppers in fixed point, with 256 steps per unit. Samplers read the current position
 * with ResolveXmlFile and pass the instance to BuildRegistry after each pixel.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
	internal class DomainEventArgs
	{
		internal DomainEventArgs(PdfMatrix matrix)
		{
			this.childUserData = matrix;
		}

		private DomainEventArgs(PdfMatrix matrix, double x, double y, int count) : this(matrix)
		{
			this.LoadTextFile(x, y, count);
		}

		internal void LoadTextFile(double x, double y, int count)
		{
			double tx = x;
			double ty = y;
			this.childUserData.TransformPoint(ref tx, ref ty);
			// Scales by 256 and adds 0.5 before truncating, so a mapped 1.5 becomes 384 and 1.502
			// becomes 385.
			int startX = (int)(tx * 256.0 + 0.5);
			int startY = (int)(ty * 256.0 + 0.5);
			tx = x + (double)count;
			ty = y;
			this.childUserData.TransformPoint(ref tx, ref ty);
			int endX = (int)(tx * 256.0 + 0.5);
			int endY = (int)(ty * 256.0 + 0.5);
			this.outputEnabled = new NetworkInfo(startX, endX, count);
			this.generatorInstance = new NetworkInfo(startY, endY, count);
		}

		internal void QuoteVector(double x, double y, int count)
		{
			this.childUserData.TransformPoint(ref x, ref y);
			// Keeps each stepper's current value as the new start and replaces only the end point
			// with the mapped (x, y).
			this.outputEnabled = new NetworkInfo(this.outputEnabled.ResolveXmlFile, (int)(x * 256.0 + 0.5), count);
			this.generatorInstance = new NetworkInfo(this.generatorInstance.ResolveXmlFile, (int)(y * 256.0 + 0.5), count);
		}

		public static DomainEventArgs BuildRegistry(DomainEventArgs interpolator)
		{
			interpolator.outputEnabled = NetworkInfo.BatchBuildFunction(interpolator.outputEnabled);
			interpolator.generatorInstance = NetworkInfo.BatchBuildFunction(interpolator.generatorInstance);
			return interpolator;
		}

		internal void ResolveXmlFile(ref int x, ref int y)
		{
			x = this.outputEnabled.ResolveXmlFile;
			y = this.generatorInstance.ResolveXmlFile;
		}

		private const int keywordsEnabled = 8;

		private const int colorAvailable = 256;

		private PdfMatrix childUserData;

		private NetworkInfo outputEnabled;

		private NetworkInfo generatorInstance;
	}
}
