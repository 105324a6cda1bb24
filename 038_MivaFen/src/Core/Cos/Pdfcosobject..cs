using System;
using System.Text;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Base class for objects that represent pdf objects.
	/// </summary>
	public abstract class PdfCosObject
	{
		/// <summary>
		/// Exposed only through ResolveResource, and false on every new object.
		/// </summary>
		private bool messagePosition;

		/// <summary>
		/// Backs Type; each subclass constructor must set it, because the traversals switch on it.
		/// </summary>
		internal PdfCosObjectType firstLog;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PdfCosObject()
		{
			messagePosition = false;
		}

		internal bool ResolveResource
		{
			get
			{
				return messagePosition;
			}
			set
			{
				messagePosition = value;
			}
		}

		/// <summary>
		/// Text is encoded once as UTF-8 bytes when the type loads, and its length is cached next
		/// to it.
		/// </summary>
		internal static byte[] childTimer = Encoding.UTF8.GetBytes(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622233));
		internal static int nodeCache = childTimer.Length;

		internal static byte[] versionDisposed = Encoding.UTF8.GetBytes(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622255));
		internal static int rootFont = versionDisposed.Length;

		internal static byte[] lineSet = Encoding.UTF8.GetBytes(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622373));
		internal static int logInitialized = lineSet.Length;

		internal static byte[] rootCategory = Encoding.UTF8.GetBytes(MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622390));
		internal static int nextLine = rootCategory.Length;

		/// <summary>
		/// Gets the type of the pdf object.
		/// </summary>
		/// <value>
		/// The type of the pdf object.
		/// </value>
		public PdfCosObjectType Type
		{
			get
			{
				return firstLog;
			}
		}

		/// <summary>
		/// Called by value setters after a successful change; the body is empty.
		/// </summary>
		internal void ListAddin()
		{
		}

		/// <summary>
		/// The default writes nothing; each concrete type overrides it to emit its own text.
		/// </summary>
		internal virtual void UpdateDisk(MivaFen.Xamarin.Mac.QueueInvoker addressInstance, long queryHeader)
		{
			//to override
		}

		internal virtual void SortWindow()
		{
			//to override
		}

		/// <summary>
		/// The default returns this same instance; value types override it to return a new object.
		/// </summary>
		internal virtual PdfCosObject ClearDisk()
		{
			return this;
		}

		/// <summary>
		/// Determines whether this object is match to specified object value.
		/// </summary>
		/// <param name="objectToMatch">The object to match.</param>
		/// <returns>
		///   <c>true</c> if this object value matches object to compare value for logical comparison; otherwise, <c>false</c>.
		/// </returns>
		protected internal virtual bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// The base never matches, so only types that override this can compare equal.
			return false;
		}
	}
}
