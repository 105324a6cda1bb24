/*
 * Models a 3D annotation whose artwork stream and activation settings are held both as wrapper
 * objects and as sub-dictionaries inside the annotation's own dictionary. On load, the internal
 * constructor wraps whichever sub-dictionaries are present. The property setters keep each field
 * and its dictionary entry in step, writing null to the entry when given null.
 */
using System;
using MivaFen.Core;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation.
    /// </summary>
    public class Pdf3DAnnotation : PdfAnnotation
    {
        #region private fields

        /// <summary>
        /// Wrapper for the sub-dictionary under _3DD; stays null when that entry is absent or is
        /// not a dictionary.
        /// </summary>
        private Pdf3DStream s3DFile;

        private Pdf3DActivation s3DActivation;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes new instance of the Pdf3DAnnotation class.
        /// </summary>
        public Pdf3DAnnotation()
        {
            // Both the subtype entry and annotationType are set, so the dictionary and the
            // in-memory type agree.
            dictionary[PdfNames.Subtype] = PdfNames._3D;
            annotationType = PdfAnnotationType._3D;
        }

        internal Pdf3DAnnotation(Core.Cos.PdfCosDictionary dictionary)
            : base(dictionary, true)
        {
            // The as-cast yields null for a missing entry or for one that is not a dictionary, and
            // in that case Stream stays null.
            Core.Cos.PdfCosDictionary streamDictionary = this.dictionary[PdfNames._3DD] as Core.Cos.PdfCosDictionary;

            if (streamDictionary != null)
            {
                s3DFile = new Pdf3DStream(streamDictionary);
            }

            Core.Cos.PdfCosDictionary activationDictionary = this.dictionary[PdfNames._3DA] as Core.Cos.PdfCosDictionary;

            if (activationDictionary != null)
            {
                s3DActivation = new Pdf3DActivation(activationDictionary);
            }

            annotationType = PdfAnnotationType._3D;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets 3D Stream.
        /// </summary>
        public Pdf3DStream Stream
        {
            get
            {
                return s3DFile;
            }
            set
            {
                // The field is set first and the dictionary entry follows: a wrapper writes its
                // Dictionary under _3DD, and null writes null there.
                s3DFile = value;

                if (s3DFile != null)
                {
                    dictionary[PdfNames._3DD] = s3DFile.Dictionary;
                }
                else
                {
                    dictionary[PdfNames._3DD] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets Activator.
        /// </summary>
        public Pdf3DActivation Activation
        {
            get
            {
                return s3DActivation;
            }
            set
            {
                // Follows the same pattern as Stream, for the _3DA entry.
                s3DActivation = value;

                if (s3DActivation != null)
                {
                    dictionary[PdfNames._3DA] = s3DActivation.Dictionary;
                }
                else
                {
                    dictionary[PdfNames._3DA] = null;
                }
            }
        }

        #endregion
    }
}
