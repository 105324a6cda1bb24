/*
 * Holds one character, its numeric value and its width pattern, exposed through three properties,
 * and converts the pattern into a width.
 */
namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Represents a bar code symbol.
	/// </summary>
	internal class QueueType
	{
		protected char nodeInitialized;
		protected int nextData;
		protected byte[] childId;

		internal QueueType()
		{

		}
		internal QueueType(char symbol, int value, byte[] pattern)
		{
			this.nodeInitialized = symbol;
			this.nextData = value;
			this.childId = pattern;
		}
		
		internal char EditAspect
		{
			get
			{
				return nodeInitialized;
			}
			set
			{
				nodeInitialized = value;
			}
		}
		internal int DeleteAddin
		{
			get
			{
				return nextData;
			}
			set
			{
				nextData = value;
			}
		}
		internal byte[] BuildPage
		{
			get
			{
				return childId;
			}
			set
			{
				childId = value;
			}
		}

		/// <summary>
		/// At a ratio of exactly 1 the elements are summed, so {1,1,2,2,1} gives 7. Otherwise each
		/// element above 1 counts as ratio and every other element as 1, so ratio 3 gives 9. A null
		/// pattern gives 0.
		/// </summary>
		internal virtual double ResolveServer(double ratio)
		{
			double width = 0.0;
			double one = 1.0;

			if (childId != null)
			{
				if (ratio == one)
				{
					for (int i = 0; i < childId.Length; i++)
					{
						width += childId[i];
					}
				}
				else
				{
					for (int i = 0; i < childId.Length; i++)
					{
						if (childId[i] > 1)
						{
							width += (ratio * one);
						}
						else
						{
							width += one;
						}
					}
				}
			}
			return width;
		}
	}
}
