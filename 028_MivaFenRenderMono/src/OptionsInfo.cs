/*
 * Keeps doubles in a growable array used as both a stack and a queue. namesID marks the top slot
 * and outputMap the front slot, so OpenToolbar gives the count. Values are pushed on the top and
 * leave from the top or the front, and emptying resets both indices. The indexer reads relative to
 * the front, and SplitConnection rotates the topmost values in place.
 */
namespace MivaFen.Render.Mono
{
	internal class OptionsInfo
	{
		private bool namesAvailable = false;

		private double[] captionCache = null;

		private int namesID = 0;

		private int outputMap = 0;

		internal int OpenToolbar
		{
			get
			{
				// Top minus front plus one is the count, so the starting top of -1 with front 0
				// gives 0.
				return this.namesID - this.outputMap + 1;
			}
		}

		internal OptionsInfo()
			: this(128)
		{
		}

		internal OptionsInfo(int namesAvailable)
			: this(namesAvailable, false)
		{
		}

		internal OptionsInfo(int namesAvailable, bool captionCache)
		{
			this.captionCache = new double[namesAvailable];
			this.namesID = -1;
			this.outputMap = 0;
			this.namesAvailable = captionCache;
		}

		internal void ChangePlugin(double namesAvailable)
		{
			// Grows by 128 slots once the top reaches the last slot.
			if (this.namesID + 1 >= this.captionCache.Length)
			{
				double[] array = new double[this.captionCache.Length + 128];
				System.Array.Copy(this.captionCache, 0, array, 0, this.captionCache.Length);
				this.captionCache = array;
			}
			this.namesID++;
			this.captionCache[this.namesID] = namesAvailable;
		}

		internal double RegisterMethod()
		{
			// An empty store yields 0.0 instead of throwing.
			if (this.OpenToolbar == 0)
			{
				return 0.0;
			}
			return this.captionCache[this.namesID];
		}

		internal double Delete()
		{
			if (this.OpenToolbar == 0)
			{
				return 0.0;
			}
			double result = this.captionCache[this.namesID];
			this.namesID--;
			// Resetting when empty lets later pushes start again at index 0.
			if (this.OpenToolbar == 0)
			{
				this.BatchBuildActivity();
			}
			return result;
		}

		internal double RebuildTextFile()
		{
			if (this.OpenToolbar == 0)
			{
				return 0.0;
			}
			double result = this.captionCache[this.outputMap];
			this.outputMap++;
			if (this.OpenToolbar == 0)
			{
				this.BatchBuildActivity();
			}
			return result;
		}

		internal void BatchBuildActivity()
		{
			this.namesID = -1;
			this.outputMap = 0;
		}

		[System.Runtime.CompilerServices.IndexerName("GenerateComponent")]
		internal double this[int namesAvailable]
		{
			get
			{
				// Index 0 is the oldest remaining value, the one RebuildTextFile returns next.
				return this.captionCache[namesAvailable + this.outputMap];
			}
		}

		internal void SplitConnection(int namesAvailable, int captionCache)
		{
			// A zero count, or a shift that is a multiple of the count, leaves the order
			// unchanged.
			if (namesAvailable == 0 || captionCache == 0 || captionCache % namesAvailable == 0)
			{
				return;
			}
			captionCache %= namesAvailable;
			double[] array = new double[namesAvailable];
			// With top values a,b,c and a shift of 1 the result is c,a,b, while a shift of -1
			// gives b,c,a.
			if (captionCache > 0)
			{
				int num = captionCache;
				for (int i = 0; i < namesAvailable; i++)
				{
					array[num] = this.captionCache[this.namesID - namesAvailable + 1 + i];
					num++;
					if (num >= array.Length)
					{
						num = 0;
					}
				}
			}
			else
			{
				int num2 = array.Length + captionCache - 1;
				for (int num3 = namesAvailable - 1; num3 >= 0; num3--)
				{
					array[num2] = this.captionCache[this.namesID - (namesAvailable - 1 - num3)];
					num2--;
					if (num2 < 0)
					{
						num2 = array.Length - 1;
					}
				}
			}
			System.Array.Copy(array, 0, this.captionCache, this.namesID - array.Length + 1, array.Length);
		}
	}
}
