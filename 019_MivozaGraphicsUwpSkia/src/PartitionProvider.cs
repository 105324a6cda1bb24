/*
 * Holds three internal string constants and no behaviour; its constructor does nothing.
 */
using SkiaSharp;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class PartitionProvider
	{
		internal const string dataSet = "13.2.0.0";
		private const string shortVersion = "13.2.0";
		internal const string childOptions = "13.2.0";

		public PartitionProvider()
		{
		}
	}
}
