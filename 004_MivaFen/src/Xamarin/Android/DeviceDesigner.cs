/*
 * Turns strings into two bytes per character, high byte first, and exposes two shared instances
 * that differ only in the vertical flag given to the constructor. The allocating overload sizes
 * its buffer at twice the string length and fills it through the indexed overload, so both produce
 * the same layout.
 */
using MivaFen.Text;

namespace MivaFen.Xamarin.Android
{
	internal class DeviceDesigner : ToolboxContext
	{
		internal DeviceDesigner(bool isVertical)
		{
			this.isVertical = isVertical;
		}

		static DeviceDesigner horizontalInstance = new DeviceDesigner(false);

		static DeviceDesigner verticalInstance = new DeviceDesigner(true);

		internal static DeviceDesigner ReplaceBookmark
		{
			get{ return DeviceDesigner.horizontalInstance; }
		}

		internal static DeviceDesigner LoadTeltanex
		{
			get{ return DeviceDesigner.verticalInstance; }
		}

		internal override int UncheckDevice(char cht)
		{
			return -1;
		}

		internal override char[] SearchPane(int ch)
		{
			return new char[] { (char)ch };
		}

		internal override byte[] OrderContext(string chars)
		{
			byte[] bytes = null;
			if (chars != null)
			{
				// Each char becomes exactly two bytes, so a null string gives a null array and an
				// empty string gives an empty array.
				bytes = new byte[chars.Length * 2];
				int num = OrderContext(chars, bytes, 0);
			}
			return bytes;
		}
		internal override int OrderContext(string chars, byte[] bytes, int byteIndex)
		{
			int num = 0;
			if (chars != null)
			{
				int index;
				for (index = 0; index < chars.Length; ++index)
				{
					int num2 = (int)chars[index];
					// For 'A' (0x0041) this writes 0x00 and then 0x41; the buffer must hold twice
					// the string length from byteIndex onward.
					bytes[byteIndex + 2 * index] = (byte)((int)((uint)num2 >> 8) & (int)byte.MaxValue);
					bytes[byteIndex + 2 * index + 1] = (byte)(num2 & (int)byte.MaxValue);
				}
				num = chars.Length * 2;
			}
			return num;
		}

		internal override string JoinConfig(byte[] bytes, int byteIndex, int byteCount)
		{
			string line = null;

			return line;
		}

	}
}
