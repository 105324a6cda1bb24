/*
 * Wraps a Cos dictionary that describes a PDF function and exposes its Domain and Range entries as
 * double arrays. Input and output counts are derived from those arrays, which hold one min/max
 * pair per value. A static factory reads FunctionType and builds the sampled, exponential,
 * stitching or PostScript subclass. PdfFunctionCollection loads functions from a Cos array and
 * then copies each insert, replace, remove and clear back onto that array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Represents PDF fuction.
    /// </summary>
    public abstract class PdfFunction
    {
        /// <summary>
        /// Backing dictionary, read and written through GenerateToolbar by Domain, Range and the
        /// collection.
        /// </summary>
        PdfCosDictionary cosObject;
        internal PdfFunction(PdfCosDictionary cosObject) { this.cosObject=cosObject; }

        /// <summary>
        /// Intializes new instance of PdfFunction.
        /// </summary>
        public PdfFunction() {
            cosObject=new PdfCosDictionaryContainer();
        }
        
        internal PdfCosDictionary GenerateToolbar
			{ get { return cosObject;} set { this.cosObject=value;}}
        /// <summary>
        /// Input count is half the Domain length, so a six-element Domain gives 3. With no Domain
        /// it is 0.
        /// </summary>
        internal int FindTemplate			{
            get
            {
                if (Domain == null)
                {
                    return 0;
                }

                return Domain.Length / 2;
            }
        }

        /// <summary>
        /// Output count is computed the same way from Range, so a four-element Range gives 2. With
        /// no Range it is 0.
        /// </summary>
        internal virtual int SelectSolution			{
            get
            {
                if (this.Range == null)
                {
                    return 0;
                }

                return this.Range.Length / 2;
            }
        }

        /// <summary>
        /// Gets or sets domain.
        /// </summary>
        public double[] Domain
        {
            get
            {
                double[] domain = null;
                // A missing entry, or one that is not a Cos array, makes the getter return null
                // instead of throwing.
                var cosDomainArray = GenerateToolbar[PdfNames.Domain] as PdfCosArray;
                if (cosDomainArray != null)
                {
                    domain = cosDomainArray.ExtractCommand();
                }
                return domain;
            }
            set
            {
                // A null Domain is rejected here, unlike Range, whose setter accepts null.
                if (value == null)
                {
                   throw new ArgumentNullException("value");
                }
                GenerateToolbar[PdfNames.Domain] = new PdfCosArray(value);
            }
        }



        /// <summary>
        /// Gets or sets range.
        /// </summary>
        public double[] Range
        {
            get
            {
                double[] range = null;
                var cosRangeArray = GenerateToolbar[PdfNames.Range] as PdfCosArray;
                if (cosRangeArray != null)
                {
                    range = cosRangeArray.ExtractCommand();
                }
                return range;
            }
            set
            {
                if (value != null)
                {
                    GenerateToolbar[PdfNames.Range] = new PdfCosArray(value);
                }
                else
                {
                    // A null Range is written under the Range key as null rather than rejected.
                    GenerateToolbar[PdfNames.Range] = null;
                }
            }
        }

        /// <summary>
        /// Creates new PDF function from given Cos function.
        /// </summary>
        /// <param name="cosFunction">Cos function on which new PDF function is based.</param>
        /// <returns>PDF function created from a given Cos function.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PdfFunction CreateFromCosFunction(PdfCosDictionary cosFunction) {
          PdfFunction result = null;
            // A missing FunctionType defaults to -1. That value, like any value outside the four
            // cases, leaves result null, so callers must expect null.
            switch ((PdfFunctionType)cosFunction.SplitCommand(PdfNames.FunctionType, -1)) {
                case PdfFunctionType.Sampled:
                    result=new PdfSampleFunction(cosFunction);
                    break;
                case PdfFunctionType.Exponential:
                    result=new PdfExponentialFunction(cosFunction);
                    break;
                case PdfFunctionType.Stitching:
                    result=new PdfStitchingFunction(cosFunction);
                    break;
                case PdfFunctionType.PostScript:
					result = new PdfPostScriptFunction(cosFunction);
					break;
            }
            return result;
        }

        internal virtual void DisconnectMemory(PdfColorSpace colorSpace) { }

		/// <summary>
		/// Calculates and output (result) values based on inpur values based on this function.
		/// </summary>
		/// <param name="input">Array of input values.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual double[] Calculate(double[] input) { return null; }
    }

    /// <summary>
    /// Represents PDF function collection.
    /// </summary>
    public class PdfFunctionCollection : Collection<PdfFunction>
    {
        /// <summary>
        /// The array kept in step with this collection's items.
        /// </summary>
        PdfCosArray cosArray;
        internal PdfFunctionCollection(PdfCosArray cosArray) {
            this.cosArray=cosArray;
            for (int i=0; i<cosArray.Length; i++) {
                // An element that is not already a container is fetched again through PrintDialog.
                // If that yields a dictionary, it is converted with ShowSelection; otherwise the
                // element is skipped.
                var d=(cosArray[i] as PdfCosDictionaryContainer);
                if (d==null) {
                    var cosDictionary=(cosArray.PrintDialog(i) as PdfCosDictionary);
                    if (cosDictionary!=null) {
                        d=cosDictionary.ShowSelection();
                    }
                }
                if (d!=null) {
                    var function=PdfFunction.CreateFromCosFunction(d);
                    // Calls base.InsertItem so the override, which writes into cosArray, does not
                    // run while the array is being read. An unrecognised FunctionType adds a null
                    // item.
                    base.InsertItem(this.Count, function);
                }
            }
        }

		protected override void InsertItem(int index, PdfFunction newItem) {
			base.InsertItem(index, newItem);
			// The dictionary is added to the array only if it is not already there, so it is never
			// duplicated.
			if (this.cosArray.IndexOf(newItem.GenerateToolbar)==-1) {
				this.cosArray.Insert(index, newItem.GenerateToolbar);
			}
		}

        protected override void SetItem(int index, PdfFunction newItem) {
            base.SetItem(index, newItem);
            // Replaces the array entry at the same index, so this relies on the item and array
            // positions matching.
            this.cosArray[index]=newItem.GenerateToolbar;
        }

        protected override void RemoveItem(int index) {
            // The item is captured first because base[index] no longer refers to it after removal.
            // The array entry is then removed by identity, not by index.
            var removedItem=base[index];
            base.RemoveItem(index);
            this.cosArray.Remove(removedItem.GenerateToolbar);
        }

        protected override void ClearItems() {
            base.ClearItems();
            this.cosArray.Clear();
        }
    }
}
