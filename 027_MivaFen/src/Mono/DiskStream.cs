/*
 * Holds version constants only, as strings in three-part and four-part forms; the class has no
 * state or behaviour.
 */
namespace MivaFen.Mono
{
	internal class DiskStream
	{
		#region Constructors

		public DiskStream()
		{
		}

		#endregion


		#region Private Constants
        private const string productVersion = "15.2.2";
		#endregion

		#region Internal Constants
        internal const string valuesPosition = "15.2.2.0";
        internal const string addressCollection = "15.2.2";
		#endregion

	}
}
