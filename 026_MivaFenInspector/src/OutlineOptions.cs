/*
 * Holds a three-channel color bound to a DeviceInfo space, with every property set checked against
 * 0 to 1 by CheckRange, and supports value equality, copying, and writing the channels into a
 * caller's array.
 */
using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// A color of the calibrated RGB space DeviceInfo (as 002's PdfCalRgbColor): red, green and
	/// blue, each from 0 to 1.
	/// </summary>
	public class OutlineOptions : MenuType
	{
		private double red;
		private double green;
		private double blue;

		public OutlineOptions(DeviceInfo availableDeviceIndex) : base(availableDeviceIndex)
		{
		}

		public double DisableAssistant
		{
			get { return red; }
			set { red = CheckRange(value); }
		}

		public double AddAssembly
		{
			get { return green; }
			set { green = CheckRange(value); }
		}

		public double CopyMethod
		{
			get { return blue; }
			set { blue = CheckRange(value); }
		}

		private static double CheckRange(double value)
		{
			// Both ends are inclusive: 0 and 1 are accepted, while 1.01 throws.
			if (value < 0 || value > 1)
			{
				throw new ArgumentOutOfRangeException(nameof(value), @"Value should be in range [0, 1].");
			}
			return value;
		}

		public override bool Equals(object obj)
		{
			OutlineOptions other = obj as OutlineOptions;
			// Colors are equal only when they share an equal space and all three channels match
			// exactly.
			return other != null && EditBuilder.Equals(other.EditBuilder) && other.red == red && other.green == green && other.blue == blue;
		}

		public override int GetHashCode()
		{
			// For (0.5, 0.2, 0.1) this hashes 52.1.
			return (red * 100 + green * 10 + blue).GetHashCode();
		}

		/// <summary>
		/// The array needs room for index through index + 2; the returned 3 lets the caller advance
		/// past these slots.
		/// </summary>
		internal override int PublishReference(double[] result, int index)
		{
			result[index] = red;
			result[index + 1] = green;
			result[index + 2] = blue;
			return 3;
		}

		public override MenuType DetachStore()
		{
			// The copy goes through the setters, so the channels are range-checked again.
			return new OutlineOptions(EditBuilder as DeviceInfo) { DisableAssistant = red, AddAssembly = green, CopyMethod = blue };
		}
	}
}
