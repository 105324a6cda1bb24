namespace MivaFen.NetCore
{
	/// <summary>
	/// Holds eight byte values fixed at construction and read back through read-only properties,
	/// plus one value derived from them.
	/// </summary>
	internal class ByteValueSet
	{
		private byte value1;
		private byte value2;
		private byte value3;
		private byte value4;
		private byte value5;
		private byte value6;
		private byte value7;
		private byte value8;

		public ByteValueSet(byte value1, byte value2, byte value3, byte value4, byte value5, byte value6, byte value7, byte value8)
		{
			this.value1 = value1;
			this.value2 = value2;
			this.value3 = value3;
			this.value4 = value4;
			this.value5 = value5;
			this.value6 = value6;
			this.value7 = value7;
			this.value8 = value8;
		}

		public byte Value1
		{
			get
			{
				return value1;
			}
		}

		public byte Value2
		{
			get
			{
				return value2;
			}
		}

		/// <summary>
		/// The operands are promoted to int, so the product cannot overflow before the cast.
		/// Truncating to byte keeps only the low eight bits. For example, 20 * 13 - 4 = 256 gives
		/// 0, and 3 * 1 - 5 = -2 gives 254.
		/// </summary>
		public byte Difference
		{
			get
			{
				return (byte)(value1 * value2 - value3);
			}
		}

		public byte Value3
		{
			get
			{
				return value3;
			}
		}

		public byte Value4
		{
			get
			{
				return value4;
			}
		}

		public byte Value5
		{
			get
			{
				return value5;
			}
		}

		public byte Value6
		{
			get
			{
				return value6;
			}
		}

		public byte Value7
		{
			get
			{
				return value7;
			}
		}

		public byte Value8
		{
			get
			{
				return value8;
			}
		}
	}
}
