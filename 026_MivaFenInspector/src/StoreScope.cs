using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Describes a color represented by three double precision floating-point numbers.
	/// </summary>
	public class StoreScope : MenuType
	{
		private double dictionary;
		private double anchor;
		private double space;

		/// <summary>
		/// Initializes a new instance of the <see cref="StoreScope"/> class.
		/// </summary>
		/// <param name="availableDeviceIndex">A transformer in which color value is available.</param>
		public StoreScope(MethodStack availableDeviceIndex) : base(availableDeviceIndex)
		{
		}

		/// <summary>
		/// Gets or sets the first value of color.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Color value is less than zero or greater than one.
		/// </exception>
		public double DetachVector
		{
			get
			{
				return dictionary;
			}
			set
			{
				// The first value is limited to 0 to 1 regardless of the space.
				if (value < 0 || value > 1)
				{
					throw new ArgumentOutOfRangeException(nameof(value), @"Value should be in range [0, 1].");
				}
				dictionary = value;
			}
		}

		/// <summary>
		/// Gets or sets the second value of color.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Color value is outside the range of the color space.
		/// </exception>
		public double BuildBitmap
		{
			get
			{
				return anchor;
			}
			set
			{
				MethodStack transformer = EditBuilder as MethodStack;
				// The range array must hold the bounds for this value at positions 0 and 1; a null
				// range always throws.
				if ((transformer.FormatTeltanex == null) || (value < transformer.FormatTeltanex[0]) || (value > transformer.FormatTeltanex[1]))
				{
					throw new ArgumentOutOfRangeException(nameof(value), "Value should be in range [RangeMin, RangeMax].");
				}
				anchor = value;
			}
		}

		/// <summary>
		/// Gets or sets the third value of color.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Color value is outside the range of the color space.
		/// </exception>
		public double CloneMenuItem
		{
			get
			{
				return space;
			}
			set
			{
				MethodStack transformer = EditBuilder as MethodStack;
				// Bounds for the third value are read from positions 2 and 3.
				if ((transformer.FormatTeltanex == null) || (value < transformer.FormatTeltanex[2]) || (value > transformer.FormatTeltanex[3]))
				{
					throw new ArgumentOutOfRangeException(nameof(value), "Value should be in range [RangeMin, RangeMax].");
				}
				space = value;
			}
		}

		/// <summary>
		/// Indicates whether object instance is equal to another.
		/// </summary>
		/// <param name="obj">Object that should be compared to this instance.</param>
		/// <returns>True if objects are equal.</returns>
		public override bool Equals(object obj)
		{
			StoreScope refs = obj as StoreScope;
			if (refs == null)
			{
				return false;
			}
			if (!EditBuilder.Equals(refs.EditBuilder))
			{
				return false;
			}
			if ((refs.DetachVector == dictionary) && (refs.BuildBitmap == anchor) && (refs.CloneMenuItem == space))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current <see cref="MenuType"/>.</returns>
		public override int GetHashCode()
		{
			// Weights the values 100, 10 and 1, e.g. 0.5, 0.2, 0.1 hash from 52.1; distinct
			// triples can share a hash.
			return (dictionary * 100 + anchor * 10 + space).GetHashCode();
		}

		/// <summary>
		/// Copies the color value to the array.
		/// </summary>
		/// <param name="result">Array where color is stored.</param>
		/// <param name="index">Index within the array.</param>
		/// <returns>Number of values written.</returns>
		internal override int PublishReference(double[] result, int index)
		{
			// The caller must leave three free slots starting at index.
			result[index] = dictionary;
			result[index + 1] = anchor;
			result[index + 2] = space;
			return 3;
		}

		public override MenuType DetachStore()
		{
			var result = new StoreScope(EditBuilder as MethodStack);
			// Goes through the setters, so a clone throws if the space's range has narrowed since
			// the values were set.
			result.DetachVector = dictionary;
			result.BuildBitmap = anchor;
			result.CloneMenuItem = space;
			return result;
		}
	}
}
