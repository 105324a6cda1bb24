/*
 * Holds a pair of integers, set once by the constructor into outputAvailable and lastId.
 */
namespace MivaFen.View.Win
{
	#region - class DialogSerializer -

	internal class DialogSerializer
	{
		internal DialogSerializer(int firstValue, int secondValue)
		{
			this.outputAvailable = firstValue;
			this.lastId = secondValue;
		}

		internal int outputAvailable;

		internal int lastId;
	}

	#endregion
}
