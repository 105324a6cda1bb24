using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Describes a point represented by int value in the plugin dictionary.
	/// </summary>
	public class PluginDictionary : MenuType
	{
		private int locationEnabled = 0;

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginDictionary"/> class.
		/// </summary>
		/// <param name="availableDeviceIndex">A transformer in which plugin dictionary is available.</param>
		public PluginDictionary(ControlAttribute availableDeviceIndex) : base(availableDeviceIndex)
		{
			if (availableDeviceIndex == null)
			{
				throw new ArgumentNullException(nameof(availableDeviceIndex), @"Plugin dictionary cannot exist without its transformer.");
			}
		}

		/// <summary>
		/// Gets or sets 32bit integer value of point.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Current value is less than zero or greater or equal to transformer count.
		/// </exception>
		public int SelectProcess
		{
			get
			{
				return locationEnabled;
			}
			set
			{
				ControlAttribute transformer = EditBuilder as ControlAttribute;
				// The check reads the incoming value before it is stored.
				if (value < 0 || value >= transformer.CheckAddin)
				{
					throw new ArgumentOutOfRangeException(nameof(value), @"Value should be in range [0, Count).");
				}
				locationEnabled = value;
			}
		}

		/// <summary>
		/// Indicates whether object instance is equal to another.
		/// </summary>
		/// <param name="obj">Object that should be compared to this instance.</param>
		/// <returns>True if objects are equal.</returns>
		public override bool Equals(object obj)
		{
			PluginDictionary refs = obj as PluginDictionary;
			if (refs == null)
			{
				return false;
			}
			if (!refs.EditBuilder.Equals(EditBuilder))
			{
				return false;
			}
			// Compares the transformer first, so equal indices in different spaces stay unequal.
			return refs.SelectProcess == locationEnabled;
		}
		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current <see cref="MenuType"/>.</returns>
		public override int GetHashCode()
		{
			return locationEnabled.GetHashCode();
		}

		public override MenuType DetachStore()
		{
			var result = new PluginDictionary(EditBuilder as ControlAttribute);
			// Goes through the setter, which re-checks the stored index against the lookup table
			// size.
			result.SelectProcess = SelectProcess;
			return result;
		}

		/// <summary>
		/// Copies the point value to the array.
		/// </summary>
		/// <param name="result">Array where the point is stored.</param>
		/// <param name="index">Index in the array.</param>
		/// <returns>Number of values written.</returns>
		internal override int PublishReference(double[] result, int index)
		{
			// Writes the index as a single double; the caller needs one free slot at index.
			result[index] = locationEnabled;
			return 1;
		}
	}
}
