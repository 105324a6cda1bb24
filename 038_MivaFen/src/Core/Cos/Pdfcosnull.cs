using System.ComponentModel;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents pdf null object.
	/// </summary>
	public class PdfCosNull : PdfCosObject
	{
		/// <summary>
		/// Created lazily on first access; the property holds no lock.
		/// </summary>
		private static PdfCosNull staticInstance;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PdfCosNull()
		{
			this.firstLog = PdfCosObjectType.Null;
		}

		/// <summary>
		/// Singleton instance.
		/// </summary>
		internal static PdfCosNull UpdateOptions
		{
			get
			{
				if (staticInstance == null)
				{
					staticInstance = new PdfCosNull();
				}
				return staticInstance;
			}
		}

		///<summary>
		/// Get string representation of null object.
		///</summary>
		public override string ToString()
		{
			return MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622006);
		}

		internal override void UpdateDisk(MivaFen.Xamarin.Mac.QueueInvoker invoker, long queryHeader)
		{
			// Writes the same text that ToString returns.
			MivaFen.Xamarin.Mac.Resource.DetachQueue(invoker.BuildActivity, MivaFen.Xamarin.Mac.FileCollection.DetachQueue(622006));
		}

		/// <summary>
		/// Determines whether this object is match to specified object value.
		/// </summary>
		/// <param name="objectToMatch">The object to match.</param>
		/// <returns>
		///   <c>true</c> if this object value matches object to compare value for logical comparison; otherwise, <c>false</c>.
		/// </returns>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// Any null matches any null, including the volatile subclass.
			return objectToMatch is PdfCosNull;
		}
	}

	/// <summary>
	/// Represents non changeble pdf null object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfCosVolatileNull : PdfCosNull
	{
		internal PdfCosVolatileNull()
		{
		}

		/// <summary>
		/// Created eagerly when the type first loads, unlike the lazy base singleton.
		/// </summary>
		private static PdfCosVolatileNull valueWindow = new PdfCosVolatileNull();

		/// <summary>
		/// Singleton instance.
		/// </summary>
		internal static PdfCosVolatileNull FindBitmap
		{
			get
			{
				return valueWindow;
			}
		}

		/// <summary>
		/// Writes nothing, so this null is never emitted.
		/// </summary>
		internal override void UpdateDisk(MivaFen.Xamarin.Mac.QueueInvoker invoker, long queryHeader)
		{
			//cannot be changed ignore.
		}
	}
}
