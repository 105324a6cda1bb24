/*
 * Sets up a DockingPaneScope and, when given an ImageCollection, applies a token list read from
 * it. Tokens beginning with 'c' or 't' mark pending index sets. Each positive number then applies
 * to those sets, or goes to SortPane when none are pending. Afterwards, if SaveSelection yields
 * null, the nextFont grid decides what is applied next: a parsed value from the collection, or the
 * [0][0] value with matching entries reset.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal sealed class ConnectionCollection : DockingPaneScope
	{
		internal ConnectionCollection(int wrapperHeader, int syncObjectCollection, byte urlCount) : base(wrapperHeader, syncObjectCollection, urlCount)
		{
		}

		internal ConnectionCollection(int wrapperHeader, int syncObjectCollection, byte urlCount, ImageCollection rootQuery) : base(wrapperHeader, syncObjectCollection, urlCount)
		{
			string text = rootQuery.LoadConfig(ActivatorInfo.CheckClient(510209));
			// With no config string there is nothing to parse, so construction fails here.
			if (text == null)
			{
				throw new ArgumentException(ActivatorInfo.CheckClient(510232));
			}
			ProcessResolver.PageTable pageTable = new ProcessResolver.PageTable(text);
			// b is a flag set: 1 after a 'c' token, 2 after a 't' token, 3 with both pending.
			// array holds the 't' selection and array2 the 'c' selection.
			byte b = 0;
			bool[] array = null;
			bool[] array2 = null;
			while (pageTable.SplitControl())
			{
				string text2;
				// Lowercasing lets 'C' and 'T' select too.
				text2 = pageTable.ExtractTreeNode().ToLower();
				char c = text2[0];
				int num;
				if (c == 'c')
				{
					array2 = DockingPaneScope.ShowNetwork(text2, generatorID);
					b = (byte)((b == 2) ? 3 : 1);
					continue;
				}
				if (c == 't')
				{
					array = DockingPaneScope.ShowNetwork(text2, generatorCollection);
					b = (byte)((b == 1) ? 3 : 2);
					continue;
				}
				try
				{
					num = int.Parse(text2);
				}
				catch (Exception)
				{
					throw new ArgumentException(ActivatorInfo.CheckClient(510297) + text2);
				}
				// Zero and negative values are rejected; non-numeric tokens already failed above.
				if (num <= 0)
				{
					throw new ArgumentException(ActivatorInfo.CheckClient(510378) + num);
				}
				if (b == 0)
				{
					this.SortPane(num);
				}
				else
				{
					if (b == 2)
					{
						if (array != null)
						{
							for (int i = array.Length - 1; i >= 0; i--)
							{
								if (array[i])
								{
									this.ChangeView(i, num);
								}
							}
						}
					}
					else
					{
						if (b == 1)
						{
							if (array2 != null)
							{
								for (int j = array2.Length - 1; j >= 0; j--)
								{
									if (array2[j])
									{
										this.ListEditor(j, num);
									}
								}
							}
						}
						else
						{
							// Both sets pending: a 't' token, then a 'c' token, then 5 gives b =
							// 3, so EnableDatabase(k, l, 5) runs for every pair where both flags
							// are true.
							if (array != null)
							{
								for (int k = array.Length - 1; k >= 0; k--)
								{
									for (int l = array2.Length - 1; l >= 0; l--)
									{
										if (array[k] && array2[l])
										{
											this.EnableDatabase(k, l, num);
										}
									}
								}
							}
						}
					}
				}
				// Each number consumes the pending selections, so the next number goes to SortPane
				// unless new 'c' or 't' tokens come first.
				b = 0;
				array = null;
				array2 = null;
			}
			if (this.SaveSelection() == null)
			{
				// Counts nextFont cells still 0 across all wrapperHeader × syncObjectCollection
				// entries.
				int num2 = 0;
				for (int m = wrapperHeader - 1; m >= 0; m--)
				{
					for (int n = syncObjectCollection - 1; n >= 0; n--)
					{
						if (this.nextFont[m][n] == 0)
						{
							num2++;
						}
					}
				}
				if (num2 != 0)
				{
					this.SortPane(int.Parse(rootQuery.CheckClient.LoadConfig(ActivatorInfo.CheckClient(510209))));
					return;
				}
				// Every cell is non-zero here. The [0][0] value selects the reset: 2 clears
				// matching cells in nextFont[0], 1 clears matching cells at index 0 of each row,
				// and 3 clears only [0][0].
				this.SortPane(this.UncheckMethod(0, 0));
				byte b2 = this.nextFont[0][0];
				byte b3 = b2;
				if (b3 == 2)
				{
					for (int num3 = syncObjectCollection - 1; num3 >= 0; num3--)
					{
						if (this.nextFont[0][num3] == 2)
						{
							this.nextFont[0][num3] = 0;
						}
					}
					this.timerMap[0] = null;
					return;
				}
				if (b3 == 1)
				{
					for (int num4 = wrapperHeader - 1; num4 >= 0; num4--)
					{
						if (this.nextFont[num4][0] == 1)
						{
							this.nextFont[num4][0] = 0;
						}
					}
					this.optionsInitialized[0] = null;
					return;
				}
				if (b3 == 3)
				{
					this.nextFont[0][0] = 0;
					this.wrapperToken[ActivatorInfo.CheckClient(510451)] = null;
				}
			}
		}
	}
}
