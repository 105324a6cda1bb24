/*
 * Holds four independent values, an int, a ushort and two bytes, each exposed through a plain
 * get/set property with no checks or side effects.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ActionService
	{
		private int intValue;

		private ushort shortValue;

		private byte firstByteValue;

		private byte secondByteValue;

		/// <summary>
		/// Every field stays at its default of zero until its property is set.
		/// </summary>
		internal ActionService()
		{
		}

		internal int QuoteSolution
		{
			get
			{
				return intValue;
			}
			set
			{
				intValue = value;
			}
		}

		internal ushort ExtractDisk
		{
			get
			{
				return shortValue;
			}
			set
			{
				shortValue = value;
			}
		}

		internal byte EnableMenu
		{
			get
			{
				return firstByteValue;
			}
			set
			{
				firstByteValue = value;
			}
		}

		internal byte RebuildToolbar
		{
			get
			{
				return secondByteValue;
			}
			set
			{
				secondByteValue = value;
			}
		}
	}
}
