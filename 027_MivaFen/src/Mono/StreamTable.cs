/*
 * Holds four integers behind internal properties, with no logic beyond copying them between
 * instances.
 */
namespace MivaFen.Mono
{
	internal class StreamTable
	{
		private int firstValue;

		private int secondValue;

		private int thirdValue;

		private int fourthValue;

		internal StreamTable()
		{
		}

		/// <summary>
		/// Copies the four values from source, so the new instance shares nothing with it; a null
		/// source throws NullReferenceException.
		/// </summary>
		internal StreamTable(StreamTable source)
		{
			firstValue = source.firstValue;
			secondValue = source.secondValue;
			thirdValue = source.thirdValue;
			fourthValue = source.fourthValue;
		}

		internal int AddOutline
		{
			get
			{
				return firstValue;
			}
			set
			{
				firstValue = value;
			}
		}

		internal int ListPage
		{
			get
			{
				return secondValue;
			}
			set
			{
				secondValue = value;
			}
		}

		internal int DisconnectFile
		{
			get
			{
				return thirdValue;
			}
			set
			{
				thirdValue = value;
			}
		}

		internal int DisposeMethod
		{
			get
			{
				return fourthValue;
			}
			set
			{
				fourthValue = value;
			}
		}

		/// <summary>
		/// Overwrites all four values in place from source, so anything holding this instance sees
		/// the new values.
		/// </summary>
		internal void SelectTreeNode(StreamTable source)
		{
			firstValue = source.firstValue;
			secondValue = source.secondValue;
			thirdValue = source.thirdValue;
			fourthValue = source.fourthValue;
		}
	}
}
