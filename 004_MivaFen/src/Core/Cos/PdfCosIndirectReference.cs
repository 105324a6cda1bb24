/*
 * Holds an object number and a generation number that point at another PDF object. ToString gives
 * the "n g R" form, and ResolveOutline writes both numbers to versionCache.RemoveStream followed
 * by a string from FunctionResolver.OpenNode. IsLogicalMatch treats two references as equal only
 * when both numbers match.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Core.Cos
{
    using System;
    using System.Globalization;
    /// <summary>
    /// Represents an indirect PDF object reference to PdfCosObject.
    /// </summary>
    public class PdfCosIndirectReference : PdfCosObject
    {
		private long rootContainer;
		private int fontCache;

		/// <summary>
		/// Initializes a new instance of the PdfCosIndirectReference class.
		/// </summary>
		public PdfCosIndirectReference()
        {
			containerID = PdfCosObjectType.IndirectReference;
		}
		/// <summary>
		/// Initializes a new instance of the PdfCosIndirectReference class.
		/// </summary>
		public PdfCosIndirectReference(int objectNumber, int generationNumber) : this()
        {
            // The int object number widens into the long field, so ObjectNumber can later be set
            // beyond int range.
            this.rootContainer = objectNumber;
            this.fontCache = generationNumber;
        }
		/// <summary>
		/// Object number.
		/// </summary>
		public long ObjectNumber
        {
            get
            {
                return rootContainer;
            }
            set
            {
                rootContainer = value;
            }
        }
		/// <summary>
		/// Generation number.
		/// </summary>
		public int GenerationNumber
        {
            get
            {
                return fontCache;
            }
            set { fontCache = value; }
        }


		/// <summary>
		/// <see cref="Object.ToString"/>
		/// </summary>
		public override string ToString()
        {
            // Example: object 12, generation 0 yields "12 0 R", with invariant-culture digits
            // whatever the current locale.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} R", rootContainer, fontCache);
        }

        internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
        {
            // The rootContainer parameter shadows the field, and this.rootContainer selects the
            // field, so the pair written is this reference's own object and generation numbers,
            // not the argument.
            ActionDictionary.OrderMenuItem(versionCache.RemoveStream, new long[] { this.rootContainer, fontCache });
            ActionDictionary.OpenNode(versionCache.RemoveStream, FunctionResolver.OpenNode(82647));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosIndirectReference other = objectToMatch as PdfCosIndirectReference;
            // A null argument or any other object type fails the as-cast and gives false.
            if (other == null)
            {
                return false;
            }
            if (other.ObjectNumber == ObjectNumber)
            {
                return other.GenerationNumber == GenerationNumber;
            }
            return false;
        }
    }
}
