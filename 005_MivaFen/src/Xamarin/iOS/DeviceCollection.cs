/*
 * Extends SolutionQueue and rereads the values at childId + 8, + 12 and + 16 into fields with the
 * same names as the base fields, in the reverse order. Which field a caller sees depends on the
 * static type of its reference.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class DeviceCollection : SolutionQueue
	{
		#region Properties

        internal long addressInstance;
		internal long timerCollection;
		internal long wrapperCache;

        #endregion
        #region Constructors

        protected internal DeviceCollection(int nodeInitialized, byte[] nextData, int childId, int sessionLength)
			: base(nodeInitialized, nextData, childId, sessionLength)
		{
			wrapperCache = AssemblySettings.PublishLine(nextData, childId + 8);
			timerCollection = AssemblySettings.PublishLine(nextData, childId + 12);
			addressInstance = AssemblySettings.PublishLine(nextData, childId + 16);
		}
		#endregion
	}
}
