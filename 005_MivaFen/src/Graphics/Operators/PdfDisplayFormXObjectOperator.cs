/*
 * Holds the operand of a content-stream operator that paints a form XObject: a name identifier,
 * plus a form object that is resolved on demand. The FormXObject getter finds the form by
 * searching the Resources and XObject dictionaries of the operator's content stream container,
 * then those of each Parent dictionary in turn, and caches the first match. DisableConfig writes
 * the identifier and a space, then leaves the rest of the output to the base operator; when there
 * is no identifier it writes nothing.
 */
using System;
using System.IO;
using System.Text;
using MivaFen.Common;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that paints the specified form.
    /// </summary>
    public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfDisplayFormXObjectOperator class.
        /// </summary>
        public PdfDisplayFormXObjectOperator()
            : base(PdfContentStreamOperatorType.DisplayXObject)
        { }

        /// <summary>
        /// Initializes a new instance of the PdfDisplayFormXObjectOperator class.
        /// </summary>
        /// <param name="formXObjectID">Form XObject identifier.</param>
        public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID)
            : base(PdfContentStreamOperatorType.DisplayXObject)
        {
            // Only the identifier is stored here; the form itself is looked up later through the
            // FormXObject getter.
            m_FormXObjectID = formXObjectID;
        }

        /// <summary>
        /// Gets or sets the form XObject identifier.
        /// </summary>
        public PdfCosName FormXObjectID
        {
            get
            {
                return m_FormXObjectID;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SRHelper.GetString("ValueParameter"));
                }
                // Assigning a new identifier does not clear a form already resolved or assigned,
                // so FormXObject keeps returning the earlier object.
                m_FormXObjectID = value;
            }
        }

        /// <summary>
        /// Gets or sets the form XObject.
        /// </summary>
        public PdfFormXObject FormXObject
        {
            get
            {
                // Only a successful lookup is cached, so when no form is found each read repeats
                // the search and returns null.
                if (m_FormXObject == null)
                {
                    bool searchResource = true;
                    PdfCosDictionary temp = Context.ContentStreamContainer;
                    while (searchResource)
                    {
                        PdfCosDictionary resources = temp[PdfNames.Resources] as PdfCosDictionary;
                        // Climbs Parent links until some dictionary has a Resources entry; if the
                        // chain ends first, temp becomes null and the outer loop stops.
                        while (searchResource && resources == null)
                        {
                            temp = temp[PdfNames.Parent] as PdfCosDictionary;
                            if (temp == null)
                            {
                                searchResource = false;
                            }
                            else
                            {
                                resources = temp[PdfNames.Resources] as PdfCosDictionary;
                            }
                        }

                        if (resources != null)
                        {
                            PdfCosDictionary xObject = resources[PdfNames.XObject] as PdfCosDictionary;

                            if (xObject != null)
                            {
                                // The entry must be a stream; an entry of any other type counts as
                                // missing, and the search moves on to the parent.
                                PdfCosStream formXObject = xObject[m_FormXObjectID] as PdfCosStream;
                                if (formXObject != null)
                                {
                                    m_FormXObject = new PdfFormXObject(formXObject);
                                    searchResource = false;
                                }
                            }
                        }

                        // When this level has resources but no matching form, the search restarts
                        // one level up. For example, a missing entry in the container's resources
                        // leads to a check of its parent's resources.
                        if (m_FormXObject == null && temp != null)
                        {
                            temp = temp[PdfNames.Parent] as PdfCosDictionary;
                            searchResource = temp != null;
                        }
                    }
                }
                return m_FormXObject;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SRHelper.GetString("ValueParameter"));
                }
                m_FormXObject = value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // With a null identifier, neither the operand nor the base operator output is written.
            if (m_FormXObjectID != null)
            {
                ManagerForm.CheckElement(stream, m_FormXObjectID.Value);
                stream.WriteByte(StringProcessor.Space);
                base.DisableConfig(stream);
            }
        }

        private PdfCosName m_FormXObjectID;
        private PdfFormXObject m_FormXObject;
    }
}
