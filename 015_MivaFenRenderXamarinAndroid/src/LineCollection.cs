/*
 * Stores three ushort values that the constructor sets together, which can then be read or
 * replaced one at a time.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
	internal class LineCollection
	{
		private ushort firstValue;
		private ushort secondValue;
		private ushort thirdValue;

		/// <summary>
		/// Arguments map in order: the first to OrderMenuItem, the second to QuoteSolution and the
		/// third to ExtractDisk.
		/// </summary>
		internal LineCollection(ushort firstValue, ushort secondValue, ushort thirdValue)
		{
			this.firstValue = firstValue;
			this.secondValue = secondValue;
			this.thirdValue = thirdValue;
		}

		internal ushort OrderMenuItem
		{
			get { return this.firstValue; }
			set { this.firstValue = value; }
		}

		internal ushort QuoteSolution
		{
			get { return this.secondValue; }
			set { this.secondValue = value; }
		}

		internal ushort ExtractDisk
		{
			get { return this.thirdValue; }
			set { this.thirdValue = value; }
		}
	}
}
