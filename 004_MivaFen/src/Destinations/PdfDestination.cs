/*
 * Base class for destinations. It owns a COS array that the public constructor seeds and a
 * destination type that subclasses set. Internal code may replace the array, and subclasses may
 * set it to null.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
	public abstract class PdfDestination
	{
		#region Members

		private PdfCosArray array;

		protected PdfDestinationType type;

		#endregion

		#region Constructor & Destructor

		public PdfDestination()
		{
			// The default array holds five elements in order: PdfCosNull.AddFile, XYZ, then the
			// numbers 0, 792 and 1.
			this.array = new PdfCosArray();
			this.array.Add(PdfCosNull.AddFile);
			this.array.Add(PdfNames.XYZ);
			this.array.Add(new PdfCosNumber(0));
			this.array.Add(new PdfCosNumber(792));
			this.array.Add(new PdfCosNumber(1));
		}

		#endregion

		#region Internal properties

		internal PdfCosArray CosArray
		{
			get
			{
				return this.array;
			}
			set
			{
				this.array = value;
			}
		}

		#endregion

		#region Public properties

		public PdfDestinationType Type
		{
			get
			{
				return this.type;
			}
		}

		#endregion
	}
}
