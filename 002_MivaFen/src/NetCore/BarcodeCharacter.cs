namespace MivaFen.NetCore
{
	/// <summary>
	/// Holds a symbol, its numeric value used for check digits, and its bar/space widths.
	/// </summary>
	internal class BarcodeCharacter
	{
		internal BarcodeCharacter() { ; }

		internal BarcodeCharacter(char symbol, int value, byte[] pattern)
		{
			this.character = symbol;
			this.value = value;
			this.bars = pattern;
		}

		protected char character;
		protected int value;
		protected byte[] bars;

		internal char Character
		{
			get
			{
				return character;
			}
			set
			{
				character = value;
			}
		}

		internal int Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		internal byte[] Bars
		{
			get
			{
				return bars;
			}
			set
			{
				bars = value;
			}
		}

		/// <summary>
		/// With a ratio of 1 the stored widths are summed directly; otherwise any element wider
		/// than 1 counts as wideRatio narrow units. A null pattern has width 0.
		/// </summary>
		internal virtual double GetWidth(double wideRatio)
		{
			double width = 0;
			double narrowWidth = 1;
			if (bars != null)
			{
				if (wideRatio == 1)
				{
					for (int i = 0; i < bars.Length; i++)
					{
						width += bars[i];
					}
				}
				else
				{
					for (int i = 0; i < bars.Length; i++)
					{
						if (bars[i] > 1)
						{
							width += wideRatio * narrowWidth;
						}
						else
						{
							width += narrowWidth;
						}
					}
				}
			}

			return width;
		}
	}
}
