/*
 * Holds four integers behind read-write properties and copies all four from another instance,
 * either at construction or later through CloneLine.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ComponentLayout
	{
		#region ComponentLayout

		private int firstValue;
		private int secondValue;
		private int thirdValue;
		private int fourthValue;

		internal ComponentLayout()
		{
		}

		internal ComponentLayout(ComponentLayout other)
		{
			firstValue = other.firstValue;
			secondValue  = other.secondValue;
			thirdValue = other.thirdValue;
			fourthValue      = other.fourthValue;
		}

		internal int IncreaseControl
		{
			get
			{
				return firstValue;
			}

			set
			{
				firstValue = value;
			}
		}

		internal int ViewQueue
		{
			get
			{
				return secondValue;
			}

			set
			{
				secondValue = value;
			}
		}

		internal int ConnectStub
		{
			get
			{
				return thirdValue;
			}

			set
			{
				thirdValue = value;
			}
		}

		internal int ToggleView
		{
			get
			{
				return fourthValue;
			}

			set
			{
				fourthValue = value;
			}
		}

		/// <summary>
		/// Overwrites this instance in place, so references already held to it see the new values,
		/// while the copy constructor makes a separate object.
		/// </summary>
		internal void CloneLine(ComponentLayout other)
		{
			firstValue = other.firstValue;
			secondValue = other.secondValue;
			thirdValue = other.thirdValue;
			fourthValue = other.fourthValue;
		}

		#endregion
	}
}
