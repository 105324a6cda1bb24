/*
 * Plain holder of thirteen internal fields (one byte array and twelve signed or unsigned 16-bit
 * values) with no behavior; callers read and write the fields directly.
 */
namespace MivaFen.Wpf
{
	internal class EmulatorEventArgs
	{
		internal ushort activeCancel;
        internal byte[] optionsHandle;
        internal ushort handlerToken;
        internal ushort dataCount;
        internal ushort managerDisposed;
        internal ushort currentGenerator;
        internal short rootKeywords;
        internal short uriInstance;
        internal short lineLength;
        internal short parentFilter;
        internal short propStoreHandle;
        internal short childUserData;
        internal short childId;
		public EmulatorEventArgs() { }
	}
}
