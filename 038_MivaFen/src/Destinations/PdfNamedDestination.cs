/*
 * Wraps one named destination: a name object (a PDF string or name) plus a dictionary whose D
 * entry holds the target array. Setting Destination writes the target's array into that
 * dictionary, and the dictionary-based constructor rebuilds the target from D, choosing the
 * page-number kind when the first element is a number and the direct-page kind otherwise.
 * PdfNamedDestinationCollection pairs NameObject with CosDictionary when it lays out its flat
 * names array.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Destinations
{
    public class PdfNamedDestination : PdfDestination
    {
        private PdfCosDictionary cosDictionary;
        private PdfCosObject nameObject;
        private PdfDestination destination;

        public string Name
        {
            get
            {
                string result = "";
                // Only name and string objects yield a name; any other type reads as an empty
                // string.
                switch (this.nameObject.Type)
                {
                    case PdfCosObjectType.Name:
                        result = ((PdfCosName)this.nameObject).Value;
                        break;
                    case PdfCosObjectType.String:
                        result = ((PdfCosString)this.nameObject).Value;
                        break;
                }
                return result;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(14332));
                }
                // The new text is written into the existing object, so its type is kept; other
                // object types ignore the value.
                switch (this.nameObject.Type)
                {
                    case PdfCosObjectType.Name:
                        {
                            ((PdfCosName)this.nameObject).Value = value;
                            break;
                        }
                    case PdfCosObjectType.String:
                        {
                            ((PdfCosString)this.nameObject).Value = value;
                            break;
                        }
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
                    throw new ArgumentNullException(FileCollection.DetachQueue(449072));
                }
                this.destination = value;
                // Writes the target's array under D, replacing any earlier entry.
                this.cosDictionary[PdfNames.D] = this.destination.CosArray;
            }
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.cosDictionary;
            }
        }

        internal PdfCosObject NameObject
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

        public PdfNamedDestination()
        {
            // Drops the default array built by the base constructor; the target is held in
            // Destination and in the dictionary's D entry instead.
            this.CosArray = null;
            // Without a given name, the current clock ticks serve as the name text.
            this.nameObject = new PdfCosString(DateTime.Now.Ticks.ToString());
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.type = PdfDestinationType.NamedDestination;
        }

        public PdfNamedDestination(string name)
        {
            // Null, empty and whitespace-only names are rejected.
            if (name == null || name.Trim() == "")
            {
                throw new ArgumentNullException(FileCollection.DetachQueue(14997));
            }
            this.CosArray = null;
            this.nameObject = new PdfCosString(name);
            this.cosDictionary = new PdfCosDictionaryContainer();
            this.type = PdfDestinationType.NamedDestination;
        }

        internal PdfNamedDestination(PdfCosDictionary dict)
        {
            this.CosArray = null;
            this.cosDictionary = dict;
            // A missing or empty D array leaves Destination null; nameObject is not set here, so
            // the caller assigns NameObject.
            PdfCosArray pdfCosArray = dict[PdfNames.D] as PdfCosArray;
            if (pdfCosArray != null && pdfCosArray.Length > 0)
            {
                if (pdfCosArray[0] is PdfCosNumber)
                {
                    this.destination = new PdfPageNumberDestination(pdfCosArray);
                }
                else
                {
                    this.destination = new PdfPageDirectDestination(pdfCosArray);
                }
            }
            this.type = PdfDestinationType.NamedDestination;
        }
    }
}
