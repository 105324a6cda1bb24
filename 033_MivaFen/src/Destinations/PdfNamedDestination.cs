/*
 * Wraps one named destination as a name object plus a dictionary whose entry under PdfNames.D
 * holds the target array, with a PdfDestination built over that same array. The inherited array is
 * set to null, so page data lives only in the inner destination. The dictionary constructor leaves
 * the name unset, and the collection assigns it through ExtractResource right after construction,
 * so Name must not be read before then. Setting Destination writes the new destination's array
 * back into the dictionary, which keeps both views in step.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Destinations
{

    /// <summary>
    /// Represents named destination.
    /// </summary>
    public class PdfNamedDestination : PdfDestination
    {

        /// <summary>
        /// PdfNamedDestination constructor
        /// </summary>
        public PdfNamedDestination()
        {
            RebuildActivity = null;
            // The current tick count gives a default name, so objects created at different moments
            // get different names.
            nameObject = new PdfCosString(DateTime.Now.Ticks.ToString());
            dictionary = new PdfCosDictionaryContainer();
            type = PdfDestinationType.NamedDestination;
        }

        /// <summary>
        /// PdfNamedDestination constructor
        /// </summary>
        /// <param name="name">Name of the PdfNamedDestination object.</param>
        public PdfNamedDestination(string name)
        {
            // Whitespace-only names are refused too, still with ArgumentNullException.
            if (name == null || name.Trim() == "")
            {
                throw new System.ArgumentNullException("name");
            }

            RebuildActivity = null;
            nameObject = new PdfCosString(name);
            dictionary = new PdfCosDictionaryContainer();
            type = PdfDestinationType.NamedDestination;
        }

        internal PdfNamedDestination(PdfCosDictionary dictionary)
        {
            RebuildActivity = null;
            this.dictionary = dictionary;

            // A missing entry, a value that is not an array, or an empty array leaves destination
            // null.
            PdfCosArray destArray = dictionary[PdfNames.D] as PdfCosArray;
            if (destArray != null && destArray.Length > 0)
            {

                // A number in the first slot marks a page-number target, and anything else is
                // taken as a direct page target. Both wrap destArray itself, so later edits
                // through them change this dictionary's entry.
                if (destArray[0] is PdfCosNumber)
                {
                    destination = new PdfPageNumberDestination(destArray);
                }
                else
                {
                    destination = new PdfPageDirectDestination(destArray);
                }

            }

            type = PdfDestinationType.NamedDestination;

        }

        /// <summary>
        /// Gets Cos object.
        /// </summary>
        internal PdfCosDictionary RegisterView { get => dictionary; }

        internal PdfCosObject ExtractResource
        {
            get => nameObject;
            set => nameObject = value;
        }

        /// <summary>
        /// Name of the PdfNamedDestination object.
        /// </summary>
        public string Name
        {

            get
            {
                string result = "";

                // Name objects of any other type give an empty string.
                switch (nameObject.Type)
                {
                    case PdfCosObjectType.String:
                        result = (nameObject as PdfCosString).Value;
                        break;
                    case PdfCosObjectType.Name:
                        result = (nameObject as PdfCosName).Value;
                        break;
                } 

                return result;

            }

            set
            {
                // Unlike the constructor, this check lets whitespace-only values through. The
                // value is written into the existing name object, and objects of other types
                // ignore it.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentNullException("Name");
                }

                switch (nameObject.Type)
                {
                    case PdfCosObjectType.String:
                        (nameObject as PdfCosString).Value = value;
                        break;
                    case PdfCosObjectType.Name:
                        (nameObject as PdfCosName).Value = value;
                        break;
                }

            }

        }

        /// <summary>
        /// PdfDestination object.
        /// </summary>
        public PdfDestination Destination
        {
            get => destination;
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("Destination");
                }

                destination = value;
                // The destination's array replaces the dictionary entry, so what the dictionary
                // holds follows the assigned object.
                dictionary[PdfNames.D] = destination.RebuildActivity;
            }
        }

        #region Private and protected members

        PdfDestination destination;

        PdfCosDictionary dictionary;
        PdfCosObject nameObject;


        #endregion

    }

}
