/*
 * Represents a display-XObject operator that names a form by PdfCosName and resolves that name to
 * a PdfFormXObject on demand. The lookup starts at the content stream container of the operator's
 * Context and climbs Parent links. It stops at the first Resources dictionary whose XObject entry
 * holds a stream under the name, and the result is cached in form. GenerateClient emits nothing
 * unless a name is set; otherwise the name's Value goes to ControlFactory.UnregisterClient, then a
 * space byte, then base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using System;
    using System.IO;
    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Uwp;

    public class PdfDisplayFormXObjectOperator : PdfContentStreamOperator {
        public PdfDisplayFormXObjectOperator()
            : base(PdfContentStreamOperatorType.DisplayXObject) {
        }

        public PdfDisplayFormXObjectOperator(PdfCosName formXObjectID)
            : base(PdfContentStreamOperatorType.DisplayXObject) {
            formXObjectName = formXObjectID;
        }

        public PdfCosName FormXObjectID {
            get {
                return formXObjectName;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("FormXObjectID");

                formXObjectName = value;
            }
        }

        /// <summary>
        /// Resolved lazily and cached once found, while a failed lookup returns null and is retried
        /// on the next read. Example: a container without Resources whose parent holds Resources
        /// with an XObject entry /Fm1 is resolved after one climb.
        /// </summary>
        public PdfFormXObject FormXObject {
            get {
                if (form == null) {
                    var flag = true;
                    var cosDictionary = Context.ContentStreamContainer;
                    while (flag) {
                        var resources = cosDictionary[PdfNames.Resources] as PdfCosDictionary;

                        // Climbs Parent links until some dictionary carries Resources. Reaching a
                        // node with no Parent ends the whole search with form still null.
                        while (flag && resources == null) {
                            cosDictionary = cosDictionary[PdfNames.Parent] as PdfCosDictionary;
                            if (cosDictionary == null)
                                flag = false;
                            else
                                resources = cosDictionary[PdfNames.Resources] as PdfCosDictionary;
                        }

                        if (resources != null) {
                            var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                            if (xObjects != null) {
                                var formStream = xObjects[formXObjectName] as PdfCosStream;
                                if (formStream != null) {
                                    form = new PdfFormXObject(formStream);
                                    flag = false;
                                }
                            }
                        }

                        // When this level's resources lack the named stream, the search moves on
                        // to the parent. An inner Resources without the name therefore does not
                        // hide an outer one that has it.
                        if (form != null || cosDictionary == null) continue;
                        cosDictionary = cosDictionary[PdfNames.Parent] as PdfCosDictionary;
                        flag = cosDictionary != null;
                    }
                }

                return form;
            }
            // Replaces the cached form directly and leaves FormXObjectID unchanged, so the two can
            // refer to different objects.
            set {
                if (value == null)
                    throw new ArgumentNullException("FormXObject");

                form = value;
            }
        }

        internal override void GenerateClient(Stream stream) {
            if (formXObjectName != null) {
                ControlFactory.UnregisterClient(stream, formXObjectName.Value);
                stream.WriteByte(32); //space character
                base.GenerateClient(stream);
            }
        }

        private PdfCosName formXObjectName;
        private PdfFormXObject form;
    }
}
