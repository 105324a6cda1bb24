/*
 * Writes a signature dictionary as a numbered object and remembers where some of its values land
 * in the output. WriteNoCheck fills Contents with a zero-filled value sized by the stored
 * signature and ByteRange with a fixed string, then writes the header and each entry. While
 * writing, it records stream positions around the Contents value and before the ByteRange value,
 * and exposes them through InsertNetwork, LoadDirectory and ToggleForm. The dictionary constructor
 * rebuilds an instance from an existing dictionary's entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Xamarin.iOS {
    ///<summary>
    /// Represents signature.
    ///</summary>
    ///<exclude/>  
    internal class NetworkStream : PdfCosDictionaryContainer {
        /// <summary>
        /// Set only by the signature constructor; WriteNoCheck calls into it first, so the instance
        /// must have it before writing.
        /// </summary>
        private PdfBaseDigitalSignature idPosition;
        /// <summary>
        /// Output stream offsets set during WriteNoCheck: before the Contents value, after it, and
        /// before the ByteRange value.
        /// </summary>
        private long outputList;
        private long addressPosition;
        private long cancelPosition;

        internal NetworkStream(PdfBaseDigitalSignature sessionCount) {
            idPosition = sessionCount;
        }



        /// <summary>
        /// Each entry goes through ClearPackage; Contents is then replaced with an AssemblyProvider
        /// built from its binary value, and is left as copied when it is not a PdfCosString.
        /// </summary>
        internal NetworkStream(PdfCosDictionary sessionCount) {
            foreach (string propertyName in sessionCount.Keys) {
                this[propertyName] = sessionCount[propertyName].ClearPackage();
            }
            string value;
            PdfCosString contents = sessionCount[PdfNames.Contents] as PdfCosString;
            if (contents != null) {
                value = ClientContext.DisposeDialog(contents.BinaryValue);
                this[PdfNames.Contents] = new AssemblyProvider(value);
            }
        }

        internal long InsertNetwork {
            get {
                return outputList;
            }
            set {
                outputList = value;
            }
        }

        internal long LoadDirectory {
            get {
                return addressPosition;
            }
            set {
                addressPosition = value;
            }
        }

        internal long ToggleForm {
            get {
                return cancelPosition;
            }
            set {
                cancelPosition = value;
            }
        }

        /// <summary>
        /// Forwards to WriteNoCheck with no once-per-pass check, so each call writes the object
        /// again.
        /// </summary>
        internal override void HideClient(MemoryInvoker sessionCount, long activePath) {
            WriteNoCheck(sessionCount, activePath);
        }

        ///<exclude/>
        ///
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber) {
            int unitWeight = idPosition.AttachServer();

            MemoryInvoker saveContext = saveContextObj as MemoryInvoker;

            // Builds Contents from a zero-filled byte array whose length comes from the
            // signature's AttachServer.
            string contents = ClientContext.DisposeDialog(new byte[unitWeight]);

            this[PdfNames.Contents] = new AssemblyProvider(contents);
            this[PdfNames.ByteRange] = new AssemblyProvider(PaneToken.SplitClient(140980));

            // Records where this object starts, under its own number, before the header is
            // written.
            saveContext.NavigateNode[RemoveNetwork] = saveContext.OpenAddin.Position;
            DialogDesigner.AttachServer(saveContext.OpenAddin, new long[] { RemoveNetwork });

            DialogDesigner.SplitClient(saveContext.OpenAddin, PaneToken.SplitClient(622233));
            DialogDesigner.SplitClient(saveContext.OpenAddin, PaneToken.SplitClient(81146));

            foreach (KeyValuePair<PdfCosName, PdfCosObject> property in ReplaceFile) {
                PdfCosDictionaryContainer propertyDictionary = property.Value as PdfCosDictionaryContainer;

                if (propertyDictionary != null) {
                    // Container values are written as a reference to their object number rather
                    // than inline.
                    DialogDesigner.SplitClient(saveContext.OpenAddin, property.Key.Value + PaneToken.SplitClient(18973));
                    DialogDesigner.AttachServer(saveContext.OpenAddin, new long[] { propertyDictionary.RemoveNetwork });
                    DialogDesigner.SplitClient(saveContext.OpenAddin, PaneToken.SplitClient(622246));
                } else {
                    DialogDesigner.SplitClient(saveContext.OpenAddin, property.Key.Value + PaneToken.SplitClient(18973));

                    if (property.Key.Equals(PdfNames.ByteRange)) {
                        cancelPosition = saveContext.OpenAddin.Position;
                    }

                    if (property.Key.Equals(PdfNames.Contents)) {
                        outputList = saveContext.OpenAddin.Position;
                    }

                    // The positions taken around this call bracket the written Contents value:
                    // InsertNetwork holds its start and LoadDirectory its end.
                    property.Value.HideClient(saveContext, objectNumber);

                    if (property.Key.Equals(PdfNames.Contents)) {
                        addressPosition = saveContext.OpenAddin.Position;
                    }
                }
            }
            DialogDesigner.SplitClient(saveContext.OpenAddin, PaneToken.SplitClient(622040));
            DialogDesigner.SplitClient(saveContext.OpenAddin, PaneToken.SplitClient(622255));
        }
    }
}
