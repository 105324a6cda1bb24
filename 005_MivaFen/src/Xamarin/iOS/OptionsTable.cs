/*
 * Reads header ints from the start of its region: sessionLength from childId, and both childId and
 * filterAvailable from childId + 4.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class OptionsTable : ViewSet
	{
		#region Properties

		internal int childId;
		internal int filterAvailable;
		internal int sessionLength;

		#endregion

		#region Constructors

		protected internal OptionsTable(int nodeInitialized, byte[] nextData, int childId)
			: base(nodeInitialized, nextData, childId, childId + 8)
		{
			sessionLength = AssemblySettings.PublishLine(nextData, childId);
			this.childId = AssemblySettings.PublishLine(nextData, childId + 4);
			filterAvailable = AssemblySettings.PublishLine(nextData, childId + 4);
		}

		#endregion
	}
}
