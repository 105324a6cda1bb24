/*
 * Base for PDF functions that keeps every setting in a COS dictionary and reads and writes it
 * through properties. CreateFromCosFunction picks a subclass from the dictionary's type number.
 * Subclasses override Calculate, Count and SetColorSpace, while Count and InputValueCount are
 * derived from the Range and Domain pairs.
 */
using System;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.PdfFunctions
{ 
	/// <summary>The base class for all PDF function types.</summary>
	public abstract class PdfFunction
	{
		private PdfCosDictionary cosFunction;

		internal PdfFunction(PdfCosDictionary cosFunction)
		{
			this.cosFunction = cosFunction;
		}
		 
		/// <summary>Initializes a new instance of the PdfFunction class.</summary>
		public PdfFunction()
		{
			this.cosFunction = new PdfCosDictionaryContainer();
		}

		#region internal properties

		internal PdfCosDictionary CosFunction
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

		internal int InputValueCount
		{
			get
			{
				if (this.Domain == null) return 0;
				// Domain holds min/max pairs, so {0, 1, 0, 1} gives 2 inputs. A missing or
				// non-array entry gives 0.
				return this.Domain.Length / 2;
			}
		}

		/// <summary>
		/// This is virtual so that a subclass such as the exponential function can fall back to its
		/// C0 or C1 length when Range is absent.
		/// </summary>
		internal virtual int Count
		{
			get
			{
				if (this.Range == null) return 0;
				return this.Range.Length / 2;
			}				
		}

		#endregion

		#region public properties

		/// <summary>Gets or sets the domain.</summary>
		public double[] Domain
		{
			get
			{
				double[] result = null;

				PdfCosArray cosArray = this.cosFunction[PdfNames.Domain] as PdfCosArray;
				if (cosArray != null)
					result = cosArray.UnregisterSymbol();

				return result;
			}
			set
			{
				if (value == null)
				{
					// Domain cannot be removed by assigning null, unlike Range, whose setter
					// clears the entry on null.
					throw new ArgumentNullException(ClientSettings.CloneDirectory( 71966));
				}

				this.cosFunction[PdfNames.Domain] = new PdfCosArray(value);
			}
		}

		/// <summary>Gets or sets the range.</summary>
		public double[] Range
		{
			get
			{
				double[] result = null;

				PdfCosArray cosArray = this.cosFunction[PdfNames.Range] as PdfCosArray;
				if (cosArray != null)
					result = cosArray.UnregisterSymbol();

				return result;
			}
			set
			{
				if (value != null)
				{
					this.cosFunction[PdfNames.Range] = new PdfCosArray(value);
				}
				else
				{
					this.cosFunction[PdfNames.Range] = null;
				}
			}
		}

		#endregion
		
		#region public methods

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfFunction CreateFromCosFunction(PdfCosDictionary cosFunction)
		{
			PdfFunction result = null;

			// The call passes -1 as its second argument. Any result other than 0, 2, 3 or 4 falls
			// through the switch, and the method returns null.
			int functiontyp = cosFunction.ChangeConnection(ClientSettings.CloneDirectory( 132265),  -1);

			switch (functiontyp)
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

		#endregion

		/// <summary>
		/// This is an empty hook, so functions that need no color space information ignore the
		/// call.
		/// </summary>
		internal virtual void SetColorSpace(PdfColorSpace colorSpace) {}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double[] Calculate(double[] input)
		{
			// The base result is null, and subclasses supply the actual evaluation.
			return null;
		}
	}
}
