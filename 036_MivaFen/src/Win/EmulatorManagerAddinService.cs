/*
 * Record that DisconnectForm fills in declaration order: a ushort, a 12-byte array, four ushort
 * fields, then seven short fields.
 */
namespace MivaFen.Win
{
	internal class EmulatorManagerAddinService
	{
		internal ushort uriHeader;

		internal byte[] keywordsCollection;

		internal ushort versionToken;

		internal ushort dataHeader;

		internal ushort currentCaption;

		internal ushort namesInstance;

		internal short currentName;

		internal short parentOutput;

		internal short variableEnabled;

		internal short currentOutput;

		internal short propStoreInitialized;

		internal short activeManager;

		internal short parentCaption;

		public EmulatorManagerAddinService()
		{
		}
	}
}
