/*
 * Serves as the base for PDF functions, each a thin view over a COS dictionary. Domain and Range
 * read and write array entries in that dictionary, and the input and output counts come from their
 * lengths. CreateFromCosFunction picks a subclass from an integer type read out of the dictionary.
 * Subclasses override Calculate and LoadDisk.
 */
using System;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;

namespace MivaFen.PdfFunctions
{
	public abstract class PdfFunction
	{
		private Core.Cos.PdfCosDictionary cosFunction;

		internal PdfFunction(Core.Cos.PdfCosDictionary cosFunction)
		{
			this.cosFunction = cosFunction;
		}

		/// <summary>
		/// Starts from an empty dictionary container, which subclasses then fill.
		/// </summary>
		public PdfFunction()
		{
			this.cosFunction = new Core.Cos.PdfCosDictionaryContainer();
		}

		internal Core.Cos.PdfCosDictionary CosFunction
		{
			get
			{
				return this.cosFunction;
			}
			set
			{
				this.cosFunction = value;
			}
		}

		/// <summary>
		/// Counts the inputs, each of which takes a min,max pair in Domain, so a Domain of
		/// [0,1,0,1] gives 2. Returns 0 when Domain is unset.
		/// </summary>
		internal int CheckBuilder
		{
			get
			{
				if (this.Domain == null)
				{
					return 0;
				}
				return this.Domain.Length / 2;
			}
		}

		/// <summary>
		/// Counts the outputs by the same pair rule applied to Range, and returns 0 when Range is
		/// unset. PdfExponentialFunction overrides this to fall back on C0 or C1.
		/// </summary>
		internal virtual int LoadDisk
		{
			get
			{
				if (this.Range == null)
				{
					return 0;
				}
				return this.Range.Length / 2;
			}
		}

		public double[] Domain
		{
			get
			{
				double[] result = null;
				Core.Cos.PdfCosArray pdfCosArray = this.cosFunction[Core.PdfNames.Domain] as Core.Cos.PdfCosArray;
				if (pdfCosArray != null)
				{
					result = pdfCosArray.CloneView();
				}
				return result;
			}
			set
			{
				// Domain is required, so null throws, whereas the Range setter accepts null.
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(80613));
				}
				this.cosFunction[Core.PdfNames.Domain] = new Core.Cos.PdfCosArray(value);
			}
		}

		public double[] Range
		{
			get
			{
				double[] result = null;
				Core.Cos.PdfCosArray pdfCosArray = this.cosFunction[Core.PdfNames.Range] as Core.Cos.PdfCosArray;
				if (pdfCosArray != null)
				{
					result = pdfCosArray.CloneView();
				}
				return result;
			}
			set
			{
				if (value != null)
				{
					this.cosFunction[Core.PdfNames.Range] = new Core.Cos.PdfCosArray(value);
					return;
				}
				this.cosFunction[Core.PdfNames.Range] = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfFunction CreateFromCosFunction(Core.Cos.PdfCosDictionary cosFunction)
		{
			PdfFunction result = null;
			// Types 0, 2, 3 and 4 each get their own subclass, which shares the same dictionary.
			// Any other value, including -1, returns null.
			switch (cosFunction.AddQueue(MemoryInfo.BatchBuildMethod(132405), -1))
			{
			case 0:
				result = new PdfSampleFunction(cosFunction);
				break;
			case 2:
				result = new PdfExponentialFunction(cosFunction);
				break;
			case 3:
				result = new PdfStitchingFunction(cosFunction);
				break;
			case 4:
				result = new PdfPostScriptFunction(cosFunction);
				break;
			}
			return result;
		}

		internal virtual void ConnectPath(PdfColorSpace handlerHeader)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double[] Calculate(double[] input)
		{
			return null;
		}
	}
}
