/*
 * Writes a digital signature dictionary whose Contents and ByteRange values sit at stream
 * positions recorded during the write. The object is built from a signature object or copied from
 * an existing dictionary, and it writes itself on every ExtractDockingPane call without context
 * checks. WriteNoCheck sets Contents to a placeholder sized by the signature and ByteRange to a
 * fixed value, then writes the object. It stores the positions of both values, which are exposed
 * through CheckStream, AddDirectory and FindContext.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.DigitalSignatures;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    class SolutionToken : PdfCosDictionaryContainer
    {
        /// <summary>
        /// Stream position where the Contents value starts, read through AddDirectory.
        /// </summary>
        private long contentsStart;

        /// <summary>
        /// Stream position just after the Contents value, read through FindContext.
        /// </summary>
        private long contentsEnd;

        /// <summary>
        /// Stream position where the ByteRange value starts, read through CheckStream.
        /// </summary>
        private long byteRangePosition;

        private PdfBaseDigitalSignature signature;
        
        internal SolutionToken(MivaFen.DigitalSignatures.PdfBaseDigitalSignature signature)
        {
            this.signature = signature;
        }

        internal SolutionToken(PdfCosDictionary dictionary)
        {
            foreach (string key in dictionary.Keys)
            {
                // Each value goes through DisconnectSolution before it is stored, and each key
                // passes CheckKey through the string indexer.
                this[key] = dictionary[key].DisconnectSolution();
            }

            PdfCosString cosContent = dictionary[PdfNames.Contents] as PdfCosString;

            // A Contents string is replaced by a GroupInfo built from its bytes by
            // ConditionTable.DeleteAddin; Contents values of other types are kept as copied.
            if (cosContent != null)
            {
                string contentString = ConditionTable.DeleteAddin(cosContent.BinaryValue as byte[]);

                this[PdfNames.Contents] = new GroupInfo(contentString);
            }
        }

        internal long AddDirectory
        {
            get 
            {
                return contentsStart;
            }
            set 
            {
                contentsStart = value;
            }
        }

        internal long FindContext
        {
            get 
            {
                return contentsEnd;
            }
            set 
            {
                contentsEnd = value;
            }
        }

        internal long CheckStream
        {
            get 
            {
                return byteRangePosition;
            }
            set 
            {
                byteRangePosition = value;
            }
        }

        #region Public Methods

        /// <summary>
        /// Skips the base class's modified and once-per-context checks, so each call writes the
        /// object again.
        /// </summary>
        internal override void ExtractDockingPane(NodeInvoker saveContext, long objectNumber)
        {
            WriteNoCheck(saveContext, objectNumber);
        }
 
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            NodeInvoker invokeContext = saveContextObj as NodeInvoker;

            // When a signature is attached, Contents gets a zero-filled placeholder sized by the
            // signature, so the signature can be written into the reserved space later without
            // moving other bytes.
            if (signature != null)
            {
                // signature.ResolveServer gives the placeholder length in bytes; a result of 8192
                // yields 8192 zero bytes before conversion.
                int signatureContentLength = signature.ResolveServer();

                string contentString = ConditionTable.DeleteAddin(new byte[signatureContentLength]);

                PdfCosObject content = new GroupInfo(contentString);

                this[PdfNames.Contents] = content;
            }
            // ByteRange is replaced on every write with the same fixed value, so the entry is
            // always present when its position is recorded below.
            this[PdfNames.ByteRange] = new GroupInfo(SelectionResolver.NavigateProcess(140980));

            // Records the object's start offset under its number, as the base class does, then
            // writes the number and a header.
            invokeContext.DisableDrive[this.FreeToolbar] = invokeContext.BatchBuildTreeNode.Position;
            NodeEditor.ResolveServer(invokeContext.BatchBuildTreeNode, this.FreeToolbar );

            NodeEditor.NavigateProcess(invokeContext.BatchBuildTreeNode, SelectionResolver.NavigateProcess(622233));

            //write dict start tag
            NodeEditor.NavigateProcess(invokeContext.BatchBuildTreeNode, SelectionResolver.NavigateProcess(81146));
            
            foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValue in UpdateVector)
            {
                #region Save Items

                PdfCosDictionaryContainer pSubNode = keyValue.Value as PdfCosDictionaryContainer;

                #region If item is PdfCosDictionaryContainer - write reference

                if (pSubNode != null)
                {
                    // Container values are written as references to their number rather than
                    // inline, so no positions are recorded for them.
                    NodeEditor.NavigateProcess(invokeContext.BatchBuildTreeNode, keyValue.Key.Value + SelectionResolver.NavigateProcess(18973));
                    NodeEditor.ResolveServer(invokeContext.BatchBuildTreeNode, pSubNode.FreeToolbar);
                    NodeEditor.NavigateProcess(invokeContext.BatchBuildTreeNode, SelectionResolver.NavigateProcess(622246));
                }

                #endregion

                #region Else - write object data

                else
                {
                    NodeEditor.NavigateProcess(invokeContext.BatchBuildTreeNode, keyValue.Key.Value + SelectionResolver.NavigateProcess(18973));

                    #region Store stream positions for signing

                    if (keyValue.Key.Equals(PdfNames.ByteRange))
                    {
                        // Positions are taken after the key and separator are written, so they
                        // mark the start of the value itself.
                        this.byteRangePosition = invokeContext.BatchBuildTreeNode.Position;
                    }

                    if (keyValue.Key.Equals(PdfNames.Contents))
                    {
                        contentsStart = invokeContext.BatchBuildTreeNode.Position;
                    }

                    keyValue.Value.ExtractDockingPane(invokeContext, objectNumber);

                    if (keyValue.Key.Equals(PdfNames.Contents))
                    {
                        // Contents start and end enclose exactly the bytes the value wrote; a
                        // start of 500 and an end of 16886 span 16386 bytes.
                        this.contentsEnd = invokeContext.BatchBuildTreeNode.Position;
                    }

                    #endregion
                }

                #endregion

                #endregion
            }

            //write end of dictionary
            NodeEditor.NavigateProcess(invokeContext.BatchBuildTreeNode, SelectionResolver.NavigateProcess(622040));
            //write endobj tag
            NodeEditor.NavigateProcess(invokeContext.BatchBuildTreeNode, SelectionResolver.NavigateProcess(622255));
        }
        
        #endregion
    }
}
