/*
 * Carries the state that CommandEventArgs.QuoteDisk works on. It holds the MethodConverter array
 * and, in ShowDisk, how many of its entries are in use. DeleteView is a level whose parity picks
 * the embedding direction. Of the two ConditionManager values, UncheckPartition is passed to
 * FunctionLoader.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ActionQueue
	{
		private MethodConverter[] types;
		private int length;
		private int level;
		private ConditionManager startOfSequence;
		private ConditionManager endOfSequence;
		public ActionQueue()
		{
		}
		internal MethodConverter[] QuoteDisk { get => types; set => types = value; }
		internal int ShowDisk { get => length; set => length = value; }
		internal int DeleteView { get => level; set => level = value; }
		internal ConditionManager UncheckPartition { get => startOfSequence; set => startOfSequence = value; }
		internal ConditionManager UnregisterView { get => endOfSequence; set => endOfSequence = value; }
	}
}
