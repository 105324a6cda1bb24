namespace MivaFen.Core.Cos
{
	using System.Text;
	using MivaFen.Wpf;

	/// <summary>
	/// Represents base Cos object.
	/// </summary>
	public abstract class PdfCosObject
	{
		// Private members
		bool session;

		/// <summary>
		/// Set by each subclass constructor. Type reads this, and the graph walks switch on it.
		/// </summary>
		internal PdfCosObjectType managerPosition;

		/// <summary>
		/// Initializes a new instance of the PdfCosObject class.
		/// </summary>
		public PdfCosObject()
		{
			this.session = false;
		}

		// For perfomance increase
		internal static byte[] userDataCollection = Encoding.UTF8.GetBytes(MemoryInfo.BatchBuildMethod(610190));
		internal static int filterDisposed = userDataCollection.Length;
		internal static byte[] childCategory = Encoding.UTF8.GetBytes(MemoryInfo.BatchBuildMethod(610212));
		internal static int rootKeywords = childCategory.Length;
		internal static byte[] activeLine = Encoding.UTF8.GetBytes(MemoryInfo.BatchBuildMethod(610330));
		internal static int propStoreMap = activeLine.Length;
		internal static byte[] rootSession = Encoding.UTF8.GetBytes(MemoryInfo.BatchBuildMethod(610347));
		internal static int nameDisposed = rootSession.Length;

		/// <summary>
		/// Gets or sets a value indicating whether this Cos object is a direct object that has an indirect reference.
		/// </summary>
		/// <exclude/>
		internal bool JoinImage
		{
			get { return session; }
			set { session = value; }
		}

		public PdfCosObjectType Type
		{
			get
			{
				return managerPosition;
			}
		}

		internal void AttachProject()
		{
			// Do nothing
		}

		/// <summary>
		/// Base objects write nothing, and each concrete type overrides this to emit itself.
		/// </summary>
		internal virtual void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			// Do nothing
		}

		internal virtual void ViewTeltanex()
		{
			// do nothing
		}

		/// <summary>
		/// Returning this by default means immutable or shared objects are not copied. Value types
		/// override it to copy.
		/// </summary>
		internal virtual PdfCosObject ChangeServer()
		{
			return this;
		}

		/// <summary>
		/// By default nothing matches, not even itself.
		/// </summary>
		protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			return false;
		}

	}
}
