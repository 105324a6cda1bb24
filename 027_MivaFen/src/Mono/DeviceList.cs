using System;
using MivaFen.Graphics;

namespace MivaFen.Mono
{
	/// <summary>
	/// Represents a data encoding mode of a QR code.
	/// </summary>
	internal sealed class DeviceList
	{
		/// <summary>
		/// The count of bits of the character count indicator for each version range.
		/// </summary>
		private int[] characterCountBits;

		/// <summary>
		/// The mode indicator bits.
		/// </summary>
		private int modeBits;
		
		/// <summary>
		/// The name of the mode.
		/// </summary>
		private string modeName;

		/// <summary>
		/// Initializes a new instance of the mode class.
		/// </summary>
		private DeviceList(int[] characterCountBits, int bits, string name)
		{
			// The array is stored as given, so any non-null array needs three entries: index 0
			// serves versions up to 9, index 1 up to 26, index 2 above that.
			this.characterCountBits = characterCountBits;
			modeBits = bits;
			modeName = name;
		}

		/// <summary>
		/// Defines the terminator mode.
		/// </summary>
		internal static readonly DeviceList syncObjectHandle = new DeviceList(new int[3], 0, ClientSettings.CloneDirectory(80829));

		/// <summary>
		/// Defines the numeric mode.
		/// </summary>
		internal static readonly DeviceList firstNode = new DeviceList(new int[] { 10, 12, 14 }, 1, ClientSettings.CloneDirectory(80850));

		/// <summary>
		/// Defines the alphanumeric mode.
		/// </summary>
		internal static readonly DeviceList nodeInstance = new DeviceList(new int[] { 9, 11, 13 }, 2, ClientSettings.CloneDirectory(80865));

		/// <summary>
		/// Defines the structured append mode.
		/// </summary>
		internal static readonly DeviceList handlerID = new DeviceList(new int[3], 3, ClientSettings.CloneDirectory(80890));

		/// <summary>
		/// Defines the byte mode.
		/// </summary>
		internal static readonly DeviceList nodeID = new DeviceList(new int[] { 8, 16, 16 }, 4, ClientSettings.CloneDirectory(80925));

		/// <summary>
		/// Defines the ECI mode.
		/// </summary>
		internal static readonly DeviceList lastCaption = new DeviceList(null, 7, ClientSettings.CloneDirectory(80934));

		/// <summary>
		/// Defines the Kanji mode.
		/// </summary>
		internal static readonly DeviceList optionsLength = new DeviceList(new int[] { 8, 10, 12 }, 8, ClientSettings.CloneDirectory(80941));

		/// <summary>
		/// Defines the FNC1 in first position mode.
		/// </summary>
		internal static readonly DeviceList outputList = new DeviceList(null, 5, ClientSettings.CloneDirectory(80952));

		/// <summary>
		/// Defines the FNC1 in second position mode.
		/// </summary>
		internal static readonly DeviceList nodePosition = new DeviceList(null, 9, ClientSettings.CloneDirectory(80991));

		/// <summary>
		/// Returns an Mode instance with the specified mode indicator.
		/// </summary>
		/// <param name="bits">A mode indicator.</param>
		/// <returns>An Mode instance with the specified mode indicator.</returns>
		internal static DeviceList CloneTextFile(int bits)
		{
			// Indicator 6 and any value above 9 have no mode and throw ArgumentException.
			switch (bits)
			{
			case 0:
				return DeviceList.syncObjectHandle;
			case 1:
				return DeviceList.firstNode;
			case 2:
				return DeviceList.nodeInstance;
			case 3:
				return DeviceList.handlerID;
			case 4:
				return DeviceList.nodeID;
			case 5:
				return DeviceList.outputList;
			case 7:
				return DeviceList.lastCaption;
			case 8:
				return DeviceList.optionsLength;
			case 9:
				return DeviceList.nodePosition;
			default:
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Gets the count of bits of the character count indicator for the specified version.
		/// </summary>
		/// <param name="symbolVersion">The symbol version.</param>
		/// <returns>The count of bits of the character count indicator for the specified version.</returns>
		internal int ReplaceGroup(ControlSettings symbolVersion)
		{
			// Modes built with null (ECI and both FNC1 modes) throw here; terminator and
			// structured append hold zeros and return 0.
			if (characterCountBits == null)
			{
				throw new ArgumentException(ClientSettings.CloneDirectory(80750));
			}

			int version = symbolVersion.DisconnectFile();

			int n;

			// Version 9 and below, including 0 or negative values, uses the first width.
			if (version <= 9)
			{
				n = 0;
			}
			else if (version <= 26)
			{
				n = 1;
			}
			else
			{
				n = 2;
			}

			// Byte mode at version 10 picks index 1, a 16-bit character count.
			return characterCountBits[n];
		}

		/// <summary>
		/// Gets the mode indicator bits.
		/// </summary>
		/// <returns>The mode indicator bits.</returns>
		internal int ResolveActivity()
		{
			return modeBits;
		}

		/// <summary>
		/// Gets the name of the mode.
		/// </summary>
		/// <returns>The name of the mode.</returns>
		internal string UncheckGroup()
		{
			return modeName;
		}

		/// <summary>
		/// Returns the string representation of this mode.
		/// </summary>
		/// <returns>The string representation of this mode.</returns>
		public override string ToString()
		{
			return modeName;
		}
	}
}
