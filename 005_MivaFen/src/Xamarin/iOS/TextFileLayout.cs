/*
 * Reads header ints at childId and childId + 4, a value at childId + 12, and a ConnectionOptions
 * parsed by AssemblySettings.SortCondition from childId + 4. parentAddress, userDataHeader and
 * parentCancel also all come from childId + 4, the same offset as childId.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class TextFileLayout : ViewSet
	{
		#region Properties

		internal ConnectionOptions syncObjectSet;
		internal int userDataHeader;
		internal int valuesEnabled;
		internal int parentCancel;
		internal int parentAddress;
		internal int childId;
		internal int sessionLength;

		#endregion

		#region Constructors

		protected internal TextFileLayout(int nodeInitialized, byte[] nextData, int childId)
			: base(nodeInitialized, nextData, childId, childId + 8)
		{
			sessionLength = AssemblySettings.PublishLine(nextData, childId);
			this.childId = AssemblySettings.PublishLine(nextData, childId + 4);
			parentAddress = AssemblySettings.PublishLine(nextData, childId + 4);
			syncObjectSet = AssemblySettings.SortCondition(nextData, childId + 4);
			valuesEnabled = AssemblySettings.PublishLine(nextData, childId + 12);
			userDataHeader = AssemblySettings.PublishLine(nextData, childId + 4);
			parentCancel = AssemblySettings.PublishLine(nextData, childId + 4);
		}
		#endregion
	}

}
