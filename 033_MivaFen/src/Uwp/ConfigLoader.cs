/*
 * Holds eight bytes given to the constructor and hands them back through read-only properties,
 * plus one value derived from three of them. The first two constructor arguments are stored
 * crosswise, so PrintActivity returns the second argument and ViewSelection returns the first.
 */
namespace MivaFen.Uwp
{
	internal class ConfigLoader
	{
		private byte first;

		private byte second;

		private byte third;

		private byte fourth;

		private byte fifth;

		private byte sixth;

		private byte seventh;

		private byte eighth;

		public ConfigLoader(byte firstValue, byte secondValue, byte thirdValue, byte fourthValue, byte fifthValue, byte sixthValue, byte seventhValue, byte eighthValue)
		{
			// The first and second arguments are stored swapped; the others go to their matching
			// fields in order.
			this.first = secondValue;
			this.second = firstValue;
			this.third = thirdValue;
			this.fourth = fourthValue;
			this.fifth = fifthValue;
			this.sixth = sixthValue;
			this.seventh = seventhValue;
			this.eighth = eighthValue;
		}

		public byte PrintActivity
		{
			get
			{
				return first;
			}
		}

		public byte ViewSelection
		{
			get
			{
				return second;
			}
		}

		public byte CopyAction
		{
			get
			{
				// The product and difference are computed in int and then cut to a byte, so the
				// result wraps modulo 256: for first=20, second=13 and third=4, 260-4=256 gives 0.
				return (byte)(first * second - third);
			}
		}

		public byte ProcessCondition
		{
			get
			{
				return third;
			}
		}

		public byte FormatBitmap
		{
			get
			{
				return fourth;
			}
		}

		public byte EditOptions
		{
			get
			{
				return this.fifth;
			}
		}

		public byte DeleteGroup
		{
			get
			{
				return sixth;
			}
		}

		public byte RegisterOutline
		{
			get
			{
				return seventh;
			}
		}

		public byte IncreaseXmlFile
		{
			get
			{
				return eighth;
			}
		}
	}
}
