/*
 * Named destination that pairs a name object with a dictionary whose D entry holds the target
 * array. The name is a COS string, or whatever object is assigned through DisposeMethod. The
 * public constructors start with an empty dictionary and no target. The internal constructor reads
 * D from an existing dictionary and wraps its array in a page-number or page-direct destination.
 * Assigning Destination writes that destination's array back into D.
 */
using System;
using Cos = MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Destinations
{
    public class PdfNamedDestination : PdfDestination
    {
        private Cos.PdfCosDictionary dictionary;
        private Cos.PdfCosObject nameObject;
        private PdfDestination destination;
        public PdfNamedDestination()
        {
            // The base constructor's default array is dropped; a named destination keeps its
            // target in the dictionary, not in ListPage.
            this.ListPage = null;
            // Without a caller-supplied name, the current DateTime ticks, written as decimal text,
            // become the name.
            this.nameObject = new Cos.PdfCosString(DateTime.Now.Ticks.ToString());
            this.dictionary = new Cos.PdfCosDictionaryContainer();
            this.type = PdfDestinationType.NamedDestination;
        }
        public PdfNamedDestination(string name)
        {
            // Whitespace-only names are rejected the same way as null, because Trim leaves an
            // empty string.
            if (name == null || name.Trim() == "")
            {
                throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(14855));
            }
            this.ListPage = null;
            this.nameObject = new Cos.PdfCosString(name);
            this.dictionary = new Cos.PdfCosDictionaryContainer();
            this.type = PdfDestinationType.NamedDestination;
        }
        internal PdfNamedDestination(Cos.PdfCosDictionary dictionary)
        {
            this.ListPage = null;
            this.dictionary = dictionary;
            // A missing D entry, one that is not an array, or an empty array all leave destination
            // null.
            PdfCosArray destinationArray = dictionary[PdfNames.D] as PdfCosArray;
            if (destinationArray != null)
            {
                if (destinationArray.Length > 0)
                {
                    // A number as the first element picks PdfPageNumberDestination; any other
                    // first element picks PdfPageDirectDestination.
                    if (destinationArray[0] is PdfCosNumber)
                    {
                        this.destination = new PdfPageNumberDestination(destinationArray);
                    }
                    else
                    {
                        this.destination = new PdfPageDirectDestination(destinationArray);
                    }
                }
            }
            this.type = PdfDestinationType.NamedDestination;
        }

        internal Cos.PdfCosDictionary DisconnectFile
        {
            get
            {
                return this.dictionary;
            }
        }

        internal Cos.PdfCosObject DisposeMethod
        {
            get
            {
                return this.nameObject;
            }
            set
            {
                this.nameObject = value;
            }
        }

        public string Name
        {
            get
            {
                // Returns an empty string when the name object is neither a COS string nor a COS
                // name.
                string value = "";
                switch (this.nameObject.Type)
                {
                    case Cos.PdfCosObjectType.String:
                        value = ((PdfCosString)this.nameObject).Value;
                        break;
                    case Cos.PdfCosObjectType.Name:
                        value = ((PdfCosName)this.nameObject).Value;
                        break;
                }
                return value;
            }
            set
            {
                // Null and empty values are rejected here, but whitespace-only text is accepted,
                // unlike in the string constructor.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(14573));
                }
                switch (this.nameObject.Type)
                {
                    case Cos.PdfCosObjectType.String:
                        ((PdfCosString)this.nameObject).Value = value;
                        return;
                    case Cos.PdfCosObjectType.Name:
                        ((PdfCosName)this.nameObject).Value = value;
                        return;
                    // For any other object type the name object is left unchanged and the new
                    // value is dropped.
                    default:
                        return;
                }
            }
        }

        public PdfDestination Destination
        {
            get
            {
                return this.destination;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MivaFen.Mono.ClientSettings.CloneDirectory(448765));
                }
                this.destination = value;
                // Stores the destination's ListPage array under D; the getter still returns the
                // destination object itself.
                this.dictionary[PdfNames.D] = this.destination.ListPage;
            }
        }
    }
}
