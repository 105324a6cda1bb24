using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Describes a value represented by double precision floating-point numbers in the reference list.
	/// </summary>
	public class ReferenceList : MenuType
	{
		/// <summary>
		/// Holds the values as given; the setter keeps the reference, so the caller's array is
		/// shared, not copied.
		/// </summary>
		private double[] instruction;

		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceList"/> class.
		/// </summary>
		/// <param name="availableDeviceIndex">A transformer in which reference list is available.</param>
		public ReferenceList(EditorManager availableDeviceIndex) : base(availableDeviceIndex)
		{
			if (availableDeviceIndex == null)
			{
				throw new ArgumentNullException(nameof(availableDeviceIndex), @"Reference list cannot exist without its transformer.");
			}
		}

		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		/// <exception cref="ArgumentNullException">Value is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Value length differs from the component count.</exception>
		public double[] FreeView
		{
			get
			{
				return instruction;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value), "Value is not set to an instance of an array.");
				}
				EditorManager transformer = EditBuilder as EditorManager;
				// The length must match the transformer's component count, which is always 1, 3 or
				// 4.
				if (value.Length != transformer.AttachCommand)
				{
					throw new ArgumentOutOfRangeException(nameof(value), "Value length contradicts with bounds.");
				}
				instruction = value;
			}
		}

		/// <summary>
		/// Indicates whether object instance is equal to another.
		/// </summary>
		/// <param name="obj">Object that should be compared to this instance.</param>
		/// <returns>True if objects are equal.</returns>
		public override bool Equals(object obj)
		{
			ReferenceList refs = obj as ReferenceList;
			if (refs == null)
			{
				return false;
			}
			if (!EditBuilder.Equals(refs.EditBuilder))
			{
				return false;
			}
			// Only the stored array is compared, element by element with exact double equality.
			if (instruction.Length != refs.FreeView.Length)
			{
				return false;
			}
			var equal = true;
			for (int i = 0; i < instruction.Length; i++)
			{
				if (instruction[i] != refs.FreeView[i])
				{
					equal = false;
					break;
				}
			}
			return equal;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current <see cref="MenuType"/>.</returns>
		public override int GetHashCode()
		{
			// Weights each value by a growing power of ten, e.g. values 0.2, 0.5 hash from 0.2 +
			// 0.5 * 10 = 5.2.
			var scale = 1;
			double hash = 0;
			for (int i = 0; i < instruction.Length; i++)
			{
				hash += instruction[i] * scale;
				// The int scale overflows after ten values, so later values wrap to other weights;
				// equal arrays still hash equal.
				scale *= 10;
			}
			return hash.GetHashCode();
		}

		/// <summary>
		/// Copies the values to the array.
		/// </summary>
		/// <param name="result">Array where the values are stored.</param>
		/// <param name="index">Index within the array.</param>
		/// <returns>Number of values written.</returns>
		internal override int PublishReference(double[] result, int index)
		{
			var count = instruction.Length;
			// The caller must leave room for the full component count starting at index.
			Array.Copy(instruction, 0, result, index, count);
			return count;
		}

		/// <summary>
		/// Clone points collection and create a new instance of collection.
		/// </summary>
		/// <returns>Return a clone of current collection.</returns>
		public override MenuType DetachStore()
		{
			var result = new ReferenceList(EditBuilder as EditorManager);
			// A fresh array gives the clone its own values, so later edits to one never show in
			// the other.
			result.FreeView = new double[instruction.Length];
			Array.Copy(instruction, result.FreeView, instruction.Length);
			return result;
		}
	}
}
