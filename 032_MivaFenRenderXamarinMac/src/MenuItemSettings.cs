/*
 * Groups numeric values as compile-time constants, so callers read them through the type and the
 * empty constructor adds no state.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Represents menu item settings internal
	/// </summary>
	internal class MenuItemSettings
	{
		#region Constructor

		public MenuItemSettings()
		{
		}

		#endregion Constructor

		#region Internal Variables

		/// <summary>
		/// Quality and Color are -1048576 and 1048576, exact negatives of each other.
		/// </summary>
		internal const int Quality = (-1 << 20);
		internal const int Color = (1 << 20);
		internal const double Vector = 2.220446049250313E-16;
		internal const double Smallest = 1.4142135623730951;
		internal const int Comparer = 32;
		internal const float Disassociated = 3.1415927f;
		internal const int ShiftHigh = 17;
		internal const int ShiftLow = 15;
		internal const int Scale = 256;
		internal const int ByteBits = 8;
		internal const int LevelCount = 256;
		internal const int MaxLevel = 255;
		internal const int TableBits = 12;
		/// <summary>
		/// TableSize is 4096 and TableMask 4095, so value &amp; TableMask keeps the low 12 bits and
		/// always indexes inside a table of TableSize entries.
		/// </summary>
		internal const int TableSize = (1 << TableBits);
		internal const int TableMask = TableSize - 1;

		#endregion Internal Variables
	}
}
