/*
 * Stores a char, an int and a byte array behind read/write properties, and ViewPath derives a
 * weighted count or sum from that array.
 */
namespace MivaFen.Mono
{
	internal class ActivatorDesigner
	{
		protected char categoryList;
		protected int parentValues;
		protected byte[] nodeCache;

		internal ActivatorDesigner()
		{
		}

		internal ActivatorDesigner(char categoryList, int parentValues, byte[] nodeCache)
		{
			this.categoryList = categoryList;
			this.parentValues = parentValues;
			this.nodeCache = nodeCache;
		}

		internal char DisableBuilder
		{
			get
			{
				return this.categoryList;
			}
			set
			{
				this.categoryList = value;
			}
		}

		internal int DisconnectConnection
		{
			get
			{
				return this.parentValues;
			}
			set
			{
				this.parentValues = value;
			}
		}

		internal byte[] EnableXmlFile
		{
			get
			{
				return this.nodeCache;
			}
			set
			{
				this.nodeCache = value;
			}
		}

		/// <summary>
		/// Returns 0 when the array is null or empty. With an argument of exactly 1.0 it adds up
		/// the raw byte values. With any other argument, each byte above 1 adds the argument and
		/// every other byte adds 1. For example, bytes {0,3,5} give 8 with 1.0, and 1+2+2=5 with
		/// 2.0.
		/// </summary>
		internal virtual double ViewPath(double categoryList)
		{
			double total = 0.0;
			double unit = 1.0;
			if (this.nodeCache != null)
			{
				if (categoryList == 1.0)
				{
					for (int i = 0; i < this.nodeCache.Length; i++)
					{
						total += (double)this.nodeCache[i];
					}
				}
				else
				{
					for (int j = 0; j < this.nodeCache.Length; j++)
					{
						if (this.nodeCache[j] > 1)
						{
							total += categoryList * unit;
						}
						else
						{
							total += unit;
						}
					}
				}
			}
			return total;
		}
	}
}
