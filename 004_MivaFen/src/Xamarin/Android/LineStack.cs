/*
 * Serializes a digital-signature dictionary. /Contents is filled with a zero-byte pad string sized
 * by the signature, and /ByteRange with a placeholder. While writing, it records the stream
 * positions of the /ByteRange value and of the start and end of the /Contents value. These
 * positions are read through UpdateTextFile, FreeAspect and CloneDrive. Nested dictionary values
 * are written as references, and all other values are written inline.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using System;

namespace MivaFen.Xamarin.Android {
    class LineStack: PdfCosDictionaryContainer
    {
        private PdfBaseDigitalSignature addressEnabled;

        /// <summary>
        /// Identifies position of the signature value (PdfCosString object).
        /// </summary>
        long categoryEnabled;

        /// <summary>
        /// Identifies position after the signature value.
        /// </summary>
        long keywordsAvailable;

        /// <summary>
        /// Identifies position of the signature ByteRange value.
        /// </summary>
        long childUserData;

        internal LineStack(PdfBaseDigitalSignature digitalSignature)
        {
            addressEnabled = digitalSignature;
        }

        /// <summary>
        /// Copies each entry of another dictionary through SearchStream.
        /// </summary>
        internal LineStack(PdfCosDictionary baseDictionary) 
        {
            string[] keys = baseDictionary.Keys;

            foreach (string key in keys) {
                this[key] = baseDictionary[key].SearchStream();
            }

			// When /Contents is a string, its binary value is converted by
			// DomainConverter.RemoveVector and stored as a MethodProvider. A /Contents of any
			// other type keeps the copied value.
			PdfCosString tempGet = baseDictionary [PdfNames.Contents] as PdfCosString;
			if (tempGet != null) {
				string tempSetDictionary = DomainConverter.RemoveVector (tempGet.BinaryValue);
				this [PdfNames.Contents] = new MethodProvider (tempSetDictionary);
			}

        }

        /// <summary>
        /// Position where the /Contents value starts, set during WriteNoCheck.
        /// </summary>
        internal long FreeAspect
        {
            get
            {
                return categoryEnabled;
            }

            set
            {
                categoryEnabled = value;
            }
        }

        /// <summary>
        /// Position right after the /Contents value. For example, a value starting at 5000 and
        /// written in 8194 bytes gives 13194.
        /// </summary>
        internal long CloneDrive
        {
            get
            {
                return keywordsAvailable;
            }

            set
            {
                keywordsAvailable = value;
            }
        }

        /// <summary>
        /// Position where the /ByteRange value starts.
        /// </summary>
        internal long UpdateTextFile
        {
            get
            {
                return childUserData;
            }

            set
            {
                childUserData = value;
            }
        }

        /// <summary>
        /// Unlike EditorLoader, this has no check against an earlier write in the same save, so
        /// every call writes the object again.
        /// </summary>
        internal override void DeployTeltanex(ActivatorManager handlerID, long wrapperHandle)
        {
            WriteNoCheck(handlerID, wrapperHandle);
        }

        #region PdfObject Member

        [EditorBrowsable(EditorBrowsableState.Never)]
        public
        override void WriteNoCheck(Object saveContextObj, long objectNumber)
        {
            // Calculate reserved size for signature.
            int signatureLengthReserved = addressEnabled.ExitTreeNode();

            ActivatorManager saveContext = saveContextObj as ActivatorManager;

            // Set signature dictionary /Contents value to a pad string with reserved size.
            string signatureValue = DomainConverter.RemoveVector(new byte[signatureLengthReserved]);
            // The pad is made of zero bytes and its length comes from the signature, so the
            // written /Contents always takes the same space for a given reserved size.
            this[PdfNames.Contents] = new MethodProvider(signatureValue);

            // Set signature dictionary /ByteRange value to a placeholder.
            string byteRangeValue = QueueTree.EditDockingPane(140980);
            // Both entries are replaced just before writing, so they are present in every write
            // and their positions are always recorded.
            this[PdfNames.ByteRange] = new MethodProvider(byteRangeValue);

            // Record new object location.
            saveContext.DisposeStub[this.ShowControl] = saveContext.CheckBookmark.Position;

            // Write object header.
            BuilderService.ExitTreeNode(saveContext.CheckBookmark, new long[] { this.ShowControl });

            // Write dictionary start.
            BuilderService.EditDockingPane(saveContext.CheckBookmark, QueueTree.EditDockingPane(622212));
            BuilderService.EditDockingPane(saveContext.CheckBookmark, QueueTree.EditDockingPane(81146));

            // Positions are taken in the order the entries are enumerated, so they depend on where
            // /ByteRange and /Contents fall in LoadSelection.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in this.LoadSelection)
            {
                PdfCosDictionaryContainer dictionaryValue = pair.Value as PdfCosDictionaryContainer;

                // Nested dictionaries are written as a reference: the key, the object number, and
                // a suffix.
                if (dictionaryValue != null)
                {
                    BuilderService.EditDockingPane(saveContext.CheckBookmark, pair.Key.Value + QueueTree.EditDockingPane(18305));
                    BuilderService.ExitTreeNode(saveContext.CheckBookmark, new long[] { dictionaryValue.ShowControl });
                    BuilderService.EditDockingPane(saveContext.CheckBookmark, QueueTree.EditDockingPane(622225));
                }
                else
                {
                    BuilderService.EditDockingPane(saveContext.CheckBookmark, pair.Key.Value + QueueTree.EditDockingPane(18305));

                    if (pair.Key.Equals(PdfNames.ByteRange))
                    {
                        // Captured before the value is written, so it points at the start of the
                        // /ByteRange value.
                        childUserData = saveContext.CheckBookmark.Position;
                    }

                    if (pair.Key.Equals(PdfNames.Contents))
                    {
                        categoryEnabled = saveContext.CheckBookmark.Position;
                    }

                    pair.Value.DeployTeltanex(saveContext, objectNumber);

                    if (pair.Key.Equals(PdfNames.Contents))
                    {
                        // Captured after the value is written, so it marks the end of the padded
                        // /Contents value.
                        keywordsAvailable = saveContext.CheckBookmark.Position;
                    }
                }
            }

            // Write dictionary end.
            BuilderService.EditDockingPane(saveContext.CheckBookmark, QueueTree.EditDockingPane(622019));
            BuilderService.EditDockingPane(saveContext.CheckBookmark, QueueTree.EditDockingPane(622234));
        }

        #endregion
    }
}
