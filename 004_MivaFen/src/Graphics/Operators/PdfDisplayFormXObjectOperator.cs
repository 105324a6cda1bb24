/*
 * Writes a Do operator that draws a named form XObject. On first read, it resolves that name to a
 * PdfFormXObject by searching resource dictionaries, starting at the operator's container and
 * climbing its Parent chain.
 */
using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents display form XObject operator.
    /// </summary>
    public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfDisplayFormXObjectOperator class.
        /// </summary>
        public PdfDisplayFormXObjectOperator()
            : base(PdfContentStreamOperatorType.DisplayXObject)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfDisplayFormXObjectOperator class.
        /// </summary>
        /// <param name="formXObjectID">Name of the form XObject.</param>
        public PdfDisplayFormXObjectOperator(Core.Cos.PdfCosName formXObjectID)
            : base(PdfContentStreamOperatorType.DisplayXObject)
        {
            formXObjectName = formXObjectID;
        }

        /// <summary>
        /// Gets or sets form XObject name.
        /// </summary>
        public Core.Cos.PdfCosName FormXObjectID
        {
            get
            {
                return formXObjectName;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FormXObjectID");
                }

                formXObjectName = value;
            }
        }

        /// <summary>
        /// Gets or sets form XObject.
        /// </summary>
        public PdfFormXObject FormXObject
        {
            // The search runs only when no object is cached. Context must already be set, because
            // the search starts at its ContentStreamContainer. A null result is not cached, so
            // later reads search again.
            get
            {
                if (formXObject == null)
                {
                    bool searching = true;

                    Core.Cos.PdfCosDictionary container = Context.ContentStreamContainer;

                    while (searching)
                    {
                        Core.Cos.PdfCosDictionary resources = container[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;

                        // If this dictionary has no Resources, the loop climbs Parent links until
                        // one has them or the chain ends. This finds the nearest ancestor that
                        // holds resources.
                        while (searching && resources == null)
                        {
                            container = container[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;

                            if (container == null)
                            {
                                searching = false;
                            }
                            else
                            {
                                resources = container[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
                            }
                        }

                        if (resources != null)
                        {
                            Core.Cos.PdfCosDictionary xObjects = resources[Core.PdfNames.XObject] as Core.Cos.PdfCosDictionary;

                            if (xObjects != null)
                            {
                                // A name that maps to something other than a stream counts as not
                                // found, and the search goes on upward.
                                Core.Cos.PdfCosStream xObjectStream = xObjects[formXObjectName] as Core.Cos.PdfCosStream;

                                if (xObjectStream != null)
                                {
                                    formXObject = new PdfFormXObject(xObjectStream);
                                    searching = false;
                                }
                            }
                        }

                        // Resources were found but held no matching stream, so the search moves
                        // one level up and tries the next ancestor; it ends when there is no
                        // parent. For example, a page whose Resources lack the name, under a node
                        // whose Resources/XObject holds it, is resolved on the second pass.
                        if (formXObject == null && container != null)
                        {
                            container = container[Core.PdfNames.Parent] as Core.Cos.PdfCosDictionary;

                            searching = container != null;
                        }
                    }
                }

                return formXObject;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FormXObject");
                }

                // Assigning an object does not change formXObjectName, and the name is what
                // FindSolution writes.
                formXObject = value;
            }
        }

        internal override void FindSolution(System.IO.Stream stream)
        {
            // With no name, nothing is written, not even the Do code. Otherwise the output is the
            // name, a space, then the code.
            if (formXObjectName != null)
            {
                ActionDictionary.OpenNode(stream, formXObjectName.Value);
                stream.WriteByte((byte)' ');
                base.FindSolution(stream);
            }
        }

        private Core.Cos.PdfCosName formXObjectName;
        private PdfFormXObject formXObject;
    }
}
