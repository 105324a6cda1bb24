/*
 * Holds state as plain read-write properties, plus a preallocated array of ServerDictionary
 * objects and a byte buffer exposed read-only; it runs no logic of its own.
 */
namespace MivaFen.Wpf
{
    internal class NodeSerializer
    {
        private bool logPosition;
        private int managerInitialized;
        private int pathHeader;
        private int firstWindow;
        private int lockMap;
        private int generatorDisposed;

        private ServerDictionary[] nextPath;

        private byte[] addressInstance;
		private int filterMap;
		private int nextReason;

        /// <summary>
        /// Creates all 8192 ServerDictionary instances up front, so every element of UpdateWindow
        /// is non-null, and allocates the 4097-byte UncheckGroup buffer.
        /// </summary>
        internal NodeSerializer()
		{
			nextPath = new ServerDictionary[8192];
			for (int i = 0; i < nextPath.Length; i++)
			{
				nextPath[i] = new ServerDictionary();
			}

			addressInstance = new byte[4097];
		}

		internal bool PrintDisk
		{
			get { return logPosition; }
			set { logPosition = value; }
		}

		internal int DeployOutline
		{
			get { return managerInitialized; }
			set { managerInitialized = value; }
		}

		internal int TestAssembly
		{
			get { return pathHeader; }
			set { pathHeader = value; }
		}

		internal int RegisterMemory
		{
			get { return firstWindow; }
			set { firstWindow = value; }
		}

		internal int ListCondition
		{
			get { return lockMap; }
			set { lockMap = value; }
		}

		internal int ClearDisk
		{
			get { return generatorDisposed; }
			set { generatorDisposed = value; }
		}

		/// <summary>
		/// Only the array reference is read-only; callers can still replace its elements.
		/// </summary>
		internal ServerDictionary[] UpdateWindow
		{
			get { return nextPath; }
		}

		internal byte[] UncheckGroup
		{
			get { return addressInstance; }
		}

		internal int CleanContext
		{
			get { return filterMap; }
			set { filterMap = value; }
		}

		internal int OrderContext
		{
			get { return nextReason; }
			set { nextReason = value; }
		}

	}
}
