/*
 * Stores the two constructor arguments in the fields: maxCacheSize in outputToken and
 * expireMinutes in idInstance.
 */
namespace MivaFen.View.Win
{
	class DatabaseStream
	{
		internal DatabaseStream(int maxCacheSize, int expireMinutes)
		{
			this.outputToken = maxCacheSize;
			this.idInstance = expireMinutes;
		}

		internal int outputToken, idInstance;
	}
}
