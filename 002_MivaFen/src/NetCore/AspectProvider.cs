namespace MivaFen.NetCore
{
	/// <summary>
	/// Holds a symbol, its numeric value used for check digits, and its bar/space widths.
	/// </summary>
	internal class AspectProvider
	{
		internal AspectProvider() { ; }

		internal AspectProvider(char symbol, int value, byte[] pattern)
		{
			this.syncObjectToken = symbol;
			this.optionsList = value;
			this.lockToken = pattern;
		}

		protected char syncObjectToken;
		protected int optionsList;
		protected byte[] lockToken;

		internal char AttachToolbar
		{
			get
			{
				return syncObjectToken;
			}
			set
			{
				syncObjectToken = value;
			}
		}

		internal int CloseNode
		{
			get
			{
				return optionsList;
			}
			set
			{
				optionsList = value;
			}
		}

		internal byte[] InsertPath
		{
			get
			{
				return lockToken;
			}
			set
			{
				lockToken = value;
			}
		}

		/// <summary>
		/// With a ratio of 1 the stored widths are summed directly; otherwise any element wider
		/// than 1 counts as wideRatio narrow units. A null pattern has width 0.
		/// </summary>
		internal virtual double SelectStore(double wideRatio)
		{
			double width = 0;
			double narrowWidth = 1;
			if (lockToken != null)
			{
				if (wideRatio == 1)
				{
					for (int i = 0; i < lockToken.Length; i++)
					{
						width += lockToken[i];
					}
				}
				else
				{
					for (int i = 0; i < lockToken.Length; i++)
					{
						if (lockToken[i] > 1)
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
