/*
 * Holds doubles in a growable array used as both a stack and a queue: values are pushed at the top
 * index, taken from the top or the bottom, and read by offset from the bottom. Whenever the live
 * count reaches zero both indices reset, so the array is reused from the start.
 */
using System;


namespace MivaFen.Render.Uwp
{
	internal class ProcessProvider
	{
		
		private double[] nextLine;

		
		/// <summary>
		/// Top index; -1 when empty.
		/// </summary>
		private int manager;

		
		private int idToken;

		
		internal ProcessProvider() : this(128)
		{
		}

		
		internal ProcessProvider(int activeCategory) : this(activeCategory, false)
		{
		}

		
		internal ProcessProvider(int activeCategory, bool nextLine)
		{
			this.nextLine = new double[activeCategory];
			manager = -1;
			idToken = 0;
			this.activeCategory = nextLine;
		}

		
		internal int SaveIcon
		{
			get
			{
				return manager - idToken + 1;
			}
		}

		
		internal void DeleteNetwork(double activeCategory)
		{
			if (manager + 1 >= nextLine.Length)
			{
				// Grows by 128 slots; slots below the bottom index stay unused until a reset.
				double[] array = new double[nextLine.Length + 128];
				Array.Copy(nextLine, 0, array, 0, nextLine.Length);
				nextLine = array;
			}
			manager++;
			nextLine[manager] = activeCategory;
		}

		
		internal double NavigateEditor()
		{
			// An empty buffer yields 0.0 rather than throwing, here and in both removal methods.
			if (SaveIcon == 0)
			{
				return 0.0;
			}
			return nextLine[manager];
		}

		
		internal double FreeQueue()
		{
			if (SaveIcon == 0)
			{
				return 0.0;
			}
			double result = nextLine[manager];
			manager--;
			if (SaveIcon == 0)
			{
				CopyImage();
			}
			return result;
		}

		
		internal double JoinToolbox()
		{
			if (SaveIcon == 0)
			{
				return 0.0;
			}
			double result = nextLine[idToken];
			idToken++;
			if (SaveIcon == 0)
			{
				CopyImage();
			}
			return result;
		}

		
		internal void CopyImage()
		{
			manager = -1;
			idToken = 0;
		}

		
		[System.Runtime.CompilerServices.IndexerName("CheckEmulator")]
		internal double this[int activeCategory]
		{
			get
			{
				// Offset 0 is the oldest live value.
				return nextLine[activeCategory + idToken];
			}
		}

		
		/// <summary>
		/// Rotates the top n values by the shift modulo n: with top values a,b,c, shift 1 gives
		/// c,a,b and shift -1 gives b,c,a.
		/// </summary>
		internal void ExtractSelection(int activeCategory, int nextLine)
		{
			if (activeCategory == 0)
			{
				return;
			}
			if (nextLine == 0)
			{
				return;
			}
			if (nextLine % activeCategory == 0)
			{
				return;
			}
			nextLine %= activeCategory;
			double[] array = new double[activeCategory];
			if (nextLine > 0)
			{
				int num = nextLine;
				for (int i = 0; i < activeCategory; i++)
				{
					array[num] = this.nextLine[manager - activeCategory + 1 + i];
					num++;
					if (num >= array.Length)
					{
						num = 0;
					}
				}
			}
			else
			{
				// A negative shift fills the array backwards, starting at n+shift-1.
				int num2 = array.Length + nextLine - 1;
				for (int j = activeCategory - 1; j >= 0; j--)
				{
					array[num2] = this.nextLine[manager - (activeCategory - 1 - j)];
					num2--;
					if (num2 < 0)
					{
						num2 = array.Length - 1;
					}
				}
			}
			Array.Copy(array, 0, this.nextLine, manager - array.Length + 1, array.Length);
		}

		
		private bool activeCategory;
	}
}
