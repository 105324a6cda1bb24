/*
 * Holds two long values and a long array behind plain get/set properties with no checks; the array
 * is kept by reference, so caller changes show through.
 */
namespace MivaFen.Render.Mono
{
	internal class ReferenceSet
	{
		private long firstValue;
		private long secondValue;
		private long[] values;

		public ReferenceSet()
		{
		}

		internal long ListResource
		{
			get
			{
				return this.firstValue;
			}
			set
			{
				this.firstValue = value;
			}
		}

		internal long CopyQueue
		{
			get
			{
				return this.secondValue;
			}
			set
			{
				this.secondValue = value;
			}
		}

		internal long[] QuoteClient
		{
			get
			{
				return this.values;
			}
			set
			{
				this.values = value;
			}
		}
	}
}
