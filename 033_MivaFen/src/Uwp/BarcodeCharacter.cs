/*
 * Holds one barcode character with its numeric value and its bar widths, and measures how wide
 * those bars are in narrow-element units.
 */
namespace MivaFen.Uwp
{
	internal class BarcodeCharacter
	{
		#region Protected members
		protected char character;
		protected int value;
		protected byte[] bars;
		#endregion

		#region Constructor
		internal BarcodeCharacter()
		{
		}

		internal BarcodeCharacter(char character, int value, byte[] bars)
		{
			this.character = character;
			this.value = value;
			this.bars = bars;
		}
		#endregion

		#region Virtual methods
		/// <summary>
		/// With ratio 1 the stored widths are summed; otherwise each width above 1 counts as ratio
		/// and every other as 1, so bars {1,2,1} give 4 at ratio 1 and 5 at ratio 3, and null bars
		/// give 0.
		/// </summary>
		internal virtual double GetWidth(double ratio)
		{
			double rawDataWidth = 0;
			double geSize = 1;

			if (bars != null)
			{
				if (ratio == 1)
				{
					for (int i = 0; i < bars.Length; i++)
					{
						rawDataWidth += bars[i];
					}
				}
				else
				{
					for (int i = 0; i < bars.Length; i++)
					{
						if (bars[i] > 1)
						{
							rawDataWidth += ratio * geSize;
						}
						else
						{
							rawDataWidth += geSize;
						}
					}
				}
			}

			return rawDataWidth;
		}
		#endregion

		#region Properties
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
		#endregion
	}
}
