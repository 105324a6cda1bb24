/*
 * Represents the operator that draws a form XObject by name, and can resolve that name to a
 * PdfFormXObject from the resources of the operator's container. The lookup walks from the
 * container dictionary up its Parent chain and caches the first stream it finds under the name.
 * Writing uses only the name, followed by a space and the op code.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Defines DisplayFormXObject (Do) operator.
    /// </summary>
    public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
    {
        private PdfCosName formXObjectID;
        /// <summary>
        /// Holds the cached lookup result or a value assigned directly; the setter does not change
        /// formXObjectID, and only that ID decides what is written.
        /// </summary>
        private PdfFormXObject formXObject;

        /// <summary>
        /// Initializes new PdfDisplayFormXObjectOperator instance.
        /// </summary>
        public PdfDisplayFormXObjectOperator()
            :
            base(PdfContentStreamOperatorType.DisplayXObject)
        {
        }

        /// <summary>
        /// Initializes new PdfDisplayFormXObjectOperator instance.
        /// </summary>
        /// <param name="formXObjectID">The name of the form XObject in the resources.</param>
        public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID)
            :
            base(PdfContentStreamOperatorType.DisplayXObject)
        {
            this.formXObjectID = formXObjectID;
        }

        /// <summary>
        /// Gets or sets Do operator form XObject ID.
        /// </summary>
        public PdfCosName FormXObjectID
        {
            get
            {
                return this.formXObjectID;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(89339));
                }
                this.formXObjectID = value;
            }
        }

        /// <summary>
        /// Gets or sets Do operator form XObject.
        /// </summary>
        public PdfFormXObject FormXObject
        {
            get
            {
                // A failed lookup leaves the field null, so the search runs again on the next
                // read.
                if (this.formXObject == null)
                {
                    // resolve from the container resources
                    bool searching = true;
                    // Context must be set before this read, or the dereference throws
                    // NullReferenceException.
                    PdfCosDictionary dir = this.Context.ContentStreamContainer;
                    while (searching)
                    {
                        PdfCosDictionary tmp = (dir[PdfNames.Resources] as PdfCosDictionary);
                        // When the current dictionary has no Resources entry, follow Parent links
                        // until one has it or the chain ends. Example: a page without Resources
                        // whose parent holds Resources with the name under XObject moves dir to
                        // the parent, and the lookup below succeeds there.
                        while (searching && tmp == null)
                        {
                            dir = (dir[PdfNames.Parent] as PdfCosDictionary);
                            if (dir == null)
                            {
                                searching = false;
                            }
                            else
                            {
                                tmp = (dir[PdfNames.Resources] as PdfCosDictionary);
                            }
                        }
                        if (tmp != null)
                        {
                            PdfCosDictionary xobject = (tmp[PdfNames.XObject] as PdfCosDictionary);
                            if (xobject != null)
                            {
                                // An entry that is not a stream counts as absent, and the search
                                // continues upward.
                                PdfCosStream stm = (xobject[this.formXObjectID] as PdfCosStream);
                                if (stm != null)
                                {
                                    this.formXObject = new PdfFormXObject(stm);
                                    searching = false;
                                }
                            }
                        }
                        // A Resources dictionary without a matching entry does not end the search;
                        // move to the parent and keep going while there is one.
                        if (this.formXObject == null && dir != null)
                        {
                            dir = (dir[PdfNames.Parent] as PdfCosDictionary);
                            searching = dir != null;
                        }
                    }
                }
                return this.formXObject;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(89366));
                }
                this.formXObject = value;
            }
        }

        internal override void CloneAction(Stream stream)
        {
            // Without an ID nothing is written, not even the op code.
            if (formXObjectID != null)
            {
                DirectoryInvoker.ConnectActivity(stream, formXObjectID.Value);
                stream.WriteByte(32);
                base.CloneAction(stream);
            }
        }
    }
}
