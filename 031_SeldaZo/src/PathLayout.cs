namespace SeldaZo
{
	internal class PathLayout
	{
		private const string shortVersion = "15.2.2";

		internal const string userDataInitialized = "15.2.2.0";

		internal const string valuesAvailable = "15.2.2";
	}
}
