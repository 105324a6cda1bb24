namespace MivaFen.Inspector
{
	/// <summary>
	/// Rectangle node with x, y, width and height fields plus links. Linked nodes are reused by
	/// ConnectionSettings, so their fields must be reset on reuse.
	/// </summary>
	internal class DomainSet
	{
		internal DomainSet(int A_0, int A_1, int A_2, int A_3)
		{
			this.lineAvailable = A_0;
			this.managerInitialized = A_1;
			this.lastPropStore = A_3;
			this.activeMessage = A_2;
		}

		/// <summary>
		/// The argument order is x, y, then width before height. activeMessage receives A_2, and
		/// lastPropStore receives A_3.
		/// </summary>
		internal void EditConfig(int A_0, int A_1, int A_2, int A_3)
		{
			this.lineAvailable = A_0;
			this.managerInitialized = A_1;
			this.lastPropStore = A_3;
			this.activeMessage = A_2;
		}

		internal void RemoveProcess(int A_0, int A_1)
		{
			this.lineAvailable = A_0;
			this.managerInitialized = A_1;
		}

		internal void DisposeMethod(int A_0, int A_1)
		{
			this.lastPropStore = A_1;
			this.activeMessage = A_0;
		}

		/// <summary>
		/// Grows the size in place. Negative values shrink it, and no check keeps width or height
		/// from going negative.
		/// </summary>
		internal void ExitAssistant(int A_0, int A_1)
		{
			this.lastPropStore += A_1;
			this.activeMessage += A_0;
		}

		internal int lineAvailable;

		internal int managerInitialized;

		internal int activeMessage;

		internal int lastPropStore;

		internal DomainSet childVariable;

		internal DomainSet messageCollection;

		internal DomainSet activeManager;
	}
}
