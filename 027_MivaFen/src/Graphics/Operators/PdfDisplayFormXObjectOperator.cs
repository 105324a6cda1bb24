using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents Do content stream operator. 
    /// </summary>
    public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The resource name written as the operand; it is also the key used to look up the form in
        /// an XObject dictionary.
        /// </summary>
        private PdfCosName formXObjectID;

        /// <summary>
        /// Cached after the first successful lookup, or set directly through the setter, so later
        /// reads skip the search.
        /// </summary>
        private PdfFormXObject formXObject;

        /// <summary>
        /// Initializes new instance of PdfDisplayFormXObjectOperator class.
        /// </summary>
        public PdfDisplayFormXObjectOperator() : base(PdfContentStreamOperatorType.DisplayXObject)
        { }

        /// <summary>
        /// Initializes new instance of PdfDisplayFormXObjectOperator class.
        /// </summary>
        /// <param name="formXObjectID">Format XObject ID</param>
        public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID) : base(PdfContentStreamOperatorType.DisplayXObject)
        {
            this.formXObjectID = formXObjectID;
        }

        /// <summary>
        /// Gets or sets form XObject identifier.
        /// </summary>
        /// <value>
        /// <see cref="PdfCosName"/><br/>
        /// The identifier of the form XObject to import.
        /// </value>
        /// <exception cref="ArgumentNullException">Cannot set null value.</exception>
        /// <seealso cref="PdfCosName" />
        public PdfCosName FormXObjectID
        {
            get
            {
                return formXObjectID;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(88958));
                }

                formXObjectID = value;
            }
        }

        /// <summary>
        /// Gets or sets the form XObject, looked up in the container resources when not set.
        /// </summary>
        /// <value>
        /// <see cref="PdfFormXObject"/><br/>
        /// Wrapper for the form XObject defined by Cos stream.
        /// </value>
        /// <exception cref="ArgumentNullException">Cannot set null value.</exception>
        /// <seealso cref="PdfFormXObject" />
        /// <seealso cref="PdfCosStream" />
        public PdfFormXObject FormXObject
        {
            get
            {
                // The lookup runs again on every read while no form has been found.
                if (formXObject == null)
                {
                    // Walks from the content stream container up through its Parent chain and uses
                    // the first Resources dictionary whose XObject entry maps the ID to a stream.
                    // For example, page to Pages node to root: if the page has Resources without
                    // the ID, the search continues with the parent.
                    bool running = true;

                    PdfCosDictionary last = Context.ContentStreamContainer;

                    while (running)
                    {
                        PdfCosDictionary resources = last[PdfNames.Resources] as PdfCosDictionary;

                         // Climbs until some dictionary has a Resources entry; if the chain ends
                         // first, the search stops and null is returned.
                         while (running && resources == null)
                        {
                            last = last[PdfNames.Parent] as PdfCosDictionary;

                            if (last != null)
                            {
                                resources = last[PdfNames.Resources] as PdfCosDictionary;
                            }
                            else
                            {
                                running = false;
                            }
                        }

                        if (resources != null)
                        {
                            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

                            if (xObjects != null)
                            {
                                // A missing ID or an entry that is not a stream does not stop the
                                // walk; it goes on to the parent's resources.
                                PdfCosStream resultObj = xObjects[formXObjectID] as PdfCosStream;

                                if (resultObj != null)
                                {
                                    formXObject = new PdfFormXObject(resultObj);

                                    running = false;
                                }
                            }
                        }

                        // Moves one level up after a miss, and ends when there is no further
                        // parent.
                        if (formXObject == null && last != null)
                        {
                            last = last[PdfNames.Parent] as PdfCosDictionary;
                            running = (last != null);
                        }
                    }
                }

                return formXObject;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(88985));
                }

                formXObject = value;
            }
        }

        internal override void PublishActivator(Stream stream)
        {
            // With no ID, nothing is written at all, not even the operator keyword.
            if (formXObjectID != null)
            {
                BookmarkInvoker.CloneDirectory(stream, formXObjectID.Value);
                stream.WriteByte((byte)32);
                base.PublishActivator(stream);
            }
        }
    }

}
