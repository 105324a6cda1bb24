/*
 * Holds a character, an int and a byte array, and LoadImage turns the bytes into a total.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class BitmapOptions
	{
		protected char activeName;
		protected int keywordsDisposed;
		protected byte[] filterID;

		internal BitmapOptions()
		{

		}

		internal BitmapOptions(char character, int value, byte[] data)
		{
			this.activeName = character;
			this.keywordsDisposed = value;
			this.filterID = data;
		}

		internal char ResolveNode
		{
			get { return this.activeName; }
			set { this.activeName = value; }
		}

		internal int ProcessReference
		{
			get { return this.keywordsDisposed; }
			set { this.keywordsDisposed = value; }
		}

		internal byte[] RebuildStore
		{
			get { return this.filterID; }
			set { this.filterID = value; }
		}

		/// <summary>
		/// With factor 1 the byte values are summed. Otherwise each byte counts 1, or factor when
		/// it is above 1. For {1,2,3}, factor 1 gives 6 and factor 0.5 gives 1+0.5+0.5 = 2. A null
		/// array gives 0.
		/// </summary>
		internal virtual double LoadImage(double factor)
		{
			double result = 0;
			double defWidth = 1;

			if (this.filterID != null)
			{
				if (factor == 1d)
				{
					for (int i = 0; i < this.filterID.Length; i++)
					{
						result += this.filterID[i];
					}
				}
				else
				{
					for (int i = 0; i < this.filterID.Length; i++)
					{
						if (this.filterID[i] > 1)
						{
							result += (factor * defWidth);
						}
						else
						{
							result += defWidth;
						}
					}
				}
			}

			return result;
		}
	}
}
