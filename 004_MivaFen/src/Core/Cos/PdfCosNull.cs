/*
 * Models the PDF null value: ResolveOutline writes the text null to versionCache.RemoveStream, and
 * IsLogicalMatch accepts any PdfCosNull, including subclasses such as PdfCosVolatileNull. AddFile
 * hands out one shared instance.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Represents PDF Null object.
    /// </summary>
    public class PdfCosNull : PdfCosObject
    {
		/// <summary>
		/// Initializes a new instance of the PdfCosNull class.
		/// </summary>
		public PdfCosNull()
        {
			containerID = PdfCosObjectType.Null;
		}

        internal static PdfCosNull AddFile
        {
            get
            {
                // The first read creates the instance, and later reads return that same object.
                if (containerInitialized == null)
                {
                    containerInitialized = new PdfCosNull();
                }
                return containerInitialized;
            }
        }
        private static PdfCosNull containerInitialized;

        /// <summary>
        /// <see cref="Object.ToString"/>
        /// </summary>
        public override string ToString()
        {
            return "null";
        }

        internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
        {
            ActionDictionary.OpenNode(versionCache.RemoveStream, "null");
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosNull other = objectToMatch as PdfCosNull;
            // Nulls carry no value to compare, so any PdfCosNull matches, while null or other
            // types give false.
            return other != null;
        }
    }
}
