namespace MivaFen.NetCore
{
	internal class OptionsAttribute
	{
		internal uint syncObjectToken;
		internal int optionsList;
		internal int lockToken;
		internal uint timerSet;
		internal int wrapperToken;
		internal byte[] windowToken;
		internal int sessionCollection;

		public OptionsAttribute()
		{
		}
	}
}
