/*
 * Holds a character, a count and a byte array, and computes a weighted total over the bytes.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	class DockingPaneHelper
	{
		protected char activeContainer;
		protected int versionToken;
		protected byte[] activeWrapper;

		internal DockingPaneHelper()
		{ }

		internal DockingPaneHelper(char character, int count, byte[] values)
		{
			this.activeContainer = character;
			this.versionToken = count;
			this.activeWrapper = values;
		}

		internal char RemoveLine
		{
			get
			{
				return this.activeContainer;
			}
			set
			{
				this.activeContainer = value;
			}
		}

		internal int UnregisterLine
		{
			get
			{
				return this.versionToken;
			}
			set
			{
				this.versionToken = value;
			}
		}

		internal byte[] BatchBuildOutline
		{
			get
			{
				return this.activeWrapper;
			}
			set
			{
				this.activeWrapper = value;
			}
		}

		/// <summary>
		/// With factor 1 the byte values are summed. Otherwise each byte above 1 adds factor and
		/// every other byte adds 1. For {0, 2, 5}, factor 1 gives 7 and factor 0.5 gives 1 + 0.5 +
		/// 0.5 = 2. A null array gives 0, and the count field is not used.
		/// </summary>
		internal virtual double ProcessTeltanex(double factor)
		{
			double total = 0;
			double unit = 1;

			if (activeWrapper != null)
			{
				if (factor == 1)
				{
					for (int i = 0; i < activeWrapper.Length; i++)
					{
						total = total + activeWrapper[i];
					}
				}
				else
				{
					for (int i = 0; i < activeWrapper.Length; i++)
					{
						if (activeWrapper[i] > 1)
						{
							total = total + factor * unit;
						}
						else
						{
							total = total + unit;
						}
					}
				}
			}

			return total;
		}
	}
}
