/*
 * Stores an index, four integers, a 16-bit value and a byte, each read and written through its own
 * internal property. PublishBookmark resets the stored values, and ToString formats four of the
 * integers.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class AddinFactory
	{
		private int index;
		private int firstValue;
		private int secondValue;
		private int thirdValue;
		private int fourthValue;
		private Int16 shortValue;
		private byte byteValue;

		public AddinFactory()
		{
		}

		internal int DeleteView
		{
			get { return index; }
			set { index = value; }
		}

		internal int UncheckPartition
		{
			get { return firstValue; }
			set { firstValue = value; }
		}

		internal int UnregisterView
		{
			get { return secondValue; }
			set { secondValue = value; }
		}

		internal int ConnectRegistry
		{
			get { return thirdValue; }
			set { thirdValue = value; }
		}

		internal int BatchBuildTemplate
		{
			get { return fourthValue; }
			set { fourthValue = value; }
		}

		internal Int16 SelectComponent
		{
			get { return shortValue; }
			set { shortValue = value; }
		}

		internal byte ExitDomain
		{
			get { return byteValue; }
			set { byteValue = value; }
		}

		/// <summary>
		/// Zeroes every value except index, so DeleteView keeps its value across a reset.
		/// </summary>
		internal void PublishBookmark()
		{
			firstValue = 0;
			secondValue = 0;
			thirdValue = 0;
			fourthValue = 0;
			shortValue = 0;
			byteValue = 0;
		}

		public override string ToString()
		{
			// Arguments are passed as third, fourth, first, second, so {0} is ConnectRegistry and
			// {3} is UnregisterView; shortValue and byteValue never appear.
			return String.Format(PaneInfo.ReplaceView(82490), thirdValue, fourthValue, firstValue, secondValue);
		}
	}
}
