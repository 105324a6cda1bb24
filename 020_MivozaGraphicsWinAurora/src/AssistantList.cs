namespace Mivoza.Graphics.Win.Aurora
{
	#region


	#endregion

	/// <summary>
	/// Version strings for this assembly; all three currently hold the same value.
	/// </summary>
	internal class AssistantList
	{
		private const string libraryVersion = "15.2.2"; // version number of this library
		internal const string nextUri = "15.2.2.0"; // version number of API
		internal const string nameInstance = "15.2.2"; // marketing version number of this library
	}
}
