/*
 * Walks parsed content-stream operators in one of two modes, chosen by the CopyAssembly flag on
 * every call. In collection mode it gathers the names of OCG marked-content dictionaries into
 * RebuildNetwork. For Form XObjects it parses them with a child instance and appends the child's
 * names to its own list. In copy mode it tracks how deep the parse is inside OCG marked content,
 * and copies the raw source bytes of operators outside that content into OrderCondition. The base
 * class supplies the stream, the offsets of the current operator and the resources.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Inspector
{
    internal class StoreToken : MenuHelper
    {
        internal StoreToken(LineProvider nextPropStore, byte[] entryProps)
            : base(nextPropStore, entryProps)
        {
            // Collected names, kept in encounter order with duplicates retained.
            this.nodeID = new List<string>();
            this.nextNames = new DeploymentOptions();
            // Scratch buffer for the byte copy, so one operator is copied in chunks of at most
            // 1024 bytes.
            this.handlerCount = new byte[1024];
            // Nesting depth starts at zero, which means the parse is outside any OCG block.
            this.fontSet = 0;
            this.generatorInstance = 0;
        }

        internal bool CopyAssembly
        {
            get { return this.previousNode; }
            set { this.previousNode = value; }
        }

        internal DeploymentOptions OrderCondition
        {
            get { return this.nextNames; }
            set { this.nextNames = value; }
        }

        internal List<string> RebuildNetwork
        {
            get { return this.nodeID; }
        }

        public override void CloneMethod(PdfContentStreamOperatorType colorToken, double[] activeAddress, List<WindowLoader> entryHandle)
        {
            // Copy mode or collection mode is decided per operator, so flipping CopyAssembly
            // mid-parse switches behaviour from the next operator on.
            if (this.previousNode)
            {
                this.SplitTeltanex(colorToken, activeAddress, entryHandle);
            }
            else
            {
                this.TestQueue(colorToken, activeAddress, entryHandle);
            }
        }

        internal void TestQueue(PdfContentStreamOperatorType colorToken, double[] activeAddress, List<WindowLoader> entryHandle)
        {
            if (colorToken == PdfContentStreamOperatorType.InvokeXObject)
            {
                ImageList resourcesNode = entryHandle[0] as ImageList;

                // The result is null when the lookup yields anything other than an
                // ImageCollection, and the operand is then ignored.
                ImageCollection imgNode = LineProvider.AttachAspect(this.previousReason as QueueType, SolutionEventArgs.activeVariable, resourcesNode) as ImageCollection;
                if (imgNode != null)
                {
                    string subtype = imgNode.PrintResource("Subtype", "");
                    if (subtype == "Form")
                    {

                        StoreToken subToken = new StoreToken(this.nextPropStore, this.colorToken);
                        // The form dictionary holds this token's resources only while the child
                        // parses it, and the entry is cleared straight afterwards.
                        imgNode[SolutionEventArgs.nextOptions] = (this.previousReason as QueueType);
                        subToken.EditSelection = imgNode;
                        subToken.CopyAssembly = this.previousNode;
                        subToken.UpdateControl(imgNode.SearchMemory, false, false);
                        imgNode[SolutionEventArgs.nextOptions] = null;
                        // The child's names are appended after any names already gathered, so the
                        // result follows document order across nested forms.
                        for (int i = 0; i < subToken.RebuildNetwork.Count; i += 1)
                        {
                            this.nodeID.Add(subToken.RebuildNetwork[i]);
                        }
                    }
                }

            }
            else if (colorToken == PdfContentStreamOperatorType.SelectFont)
            {
                QueueType readResult1 = this.messageList.Join(this.colorToken, 0, 1);

                int member;
                // Reads raw bytes after the operator straight from the stream. A leading '%'
                // (0x25) is consumed, and a second one too when it is doubled.
                member = this.messageList.OrderPackage.ReadByte();

                if (member == 0x25)
                {
                    if (this.messageList.OrderPackage.Peek() == 0x25)
                    {
                        member = this.messageList.OrderPackage.ReadByte();
                    }
                }

                int number2 = 0;

                // Consumes bytes until a carriage return (0x0D) or end of stream (-1). number2
                // keeps the previous byte for the look-back test below.
                while ((member != 0x0D) && (member != -1))
                {
                    if (member == 0x0A)
                    {
                        member = this.messageList.OrderPackage.ReadByte();
                        // A second LF also ends the scan when ClientStack.OrderPackage accepts the
                        // next byte and the byte before the first LF passes that test or is an LF
                        // or CR.
                        if ((member == 0x0A) && (ClientStack.OrderPackage(this.messageList.OrderPackage.Peek())) && (!(!ClientStack.OrderPackage(number2) && number2 != 0x0A) || number2 == 0x0D))
                            break;
                    }

                    number2 = member;
                    member = this.messageList.OrderPackage.ReadByte();
                }
            }
            else if (colorToken == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Needs at least two operands, and the second must be a dictionary with Type OCG.
                // Empty names are skipped, but repeats are added again.
                if (entryHandle.Count > 1)
                {
                    QueueType attrs = entryHandle[1] as QueueType;

                    string type = (attrs != null) ? attrs.PrintResource("Type", "") : "";
                    if (type == "OCG")
                    {
                        string name = attrs.PrintResource("Name", "");
                        if (name != "")
                        {
                            this.nodeID.Add(name);
                        }
                    }
                }
            }
        }

        internal void SplitTeltanex(PdfContentStreamOperatorType colorToken, double[] activeAddress, List<WindowLoader> entryHandle)
        {
            // The span from nodeToken to firstCaption is computed before the base call and sets
            // how many bytes get copied.
            long remaining = (this.firstCaption - this.nodeToken);
            if (colorToken == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Once inside a block, any marked-content start deepens the nesting, whether or
                // not it is OCG.
                if (this.fontSet > 0)
                {
                    this.fontSet = this.fontSet + 1;
                }
                else
                {
                    if (entryHandle.Count > 1)
                    {
                        QueueType attrs = entryHandle[1] as QueueType;
                        if (attrs != null)
                        {
                            string type = attrs.PrintResource("Type", "");
                            if (type == "OCG")
                            {
                                this.fontSet = this.fontSet + 1;
                                // Records the offset where the outermost OCG block began.
                                this.generatorInstance = this.nodeToken;
                            }
                        }
                    }
                }
            }
            else if (colorToken == PdfContentStreamOperatorType.TransformCurrentMatrix)
            {
                // Inside a block, a matrix change also counts as a level that a later EndPath has
                // to close.
                if (this.fontSet > 0)
                {
                    this.fontSet = this.fontSet + 1;
                }
            }
            else if (((colorToken == PdfContentStreamOperatorType.EndPath) && (this.fontSet > 0)))
            {
                this.fontSet = this.fontSet - 1;
                if (this.fontSet == 0)
                {
                    // Returning here means the operator that closes the block is neither passed to
                    // the base class nor copied.
                    return;
                }
            }

            if (this.fontSet == 0)
            {
                // This is the same as skipping only a TransformCurrentMatrix while
                // generatorInstance is 50 or more.
                if ((colorToken != PdfContentStreamOperatorType.TransformCurrentMatrix) || ((colorToken == PdfContentStreamOperatorType.TransformCurrentMatrix) && (this.generatorInstance < 50)))
                {
                    base.CloneMethod(colorToken, activeAddress, entryHandle);

                    // Rewinds to the operator's start, so the copy reads from nodeToken wherever
                    // the stream was left.
                    this.messageList.OrderPackage.Position = this.nodeToken;
                    while (remaining > 0)
                    {
                        int toread = (int)Math.Min(remaining, this.handlerCount.Length);
                        toread = this.messageList.OrderPackage.Read(this.handlerCount, 0, toread);
                        this.nextNames.Write(this.handlerCount, 0, toread);
                        // Subtracts the count actually read. For example, 2500 bytes go as 1024,
                        // 1024 and 452.
                        remaining -= toread;
                    }
                }
                if ((colorToken == PdfContentStreamOperatorType.TransformCurrentMatrix) && !(this.generatorInstance < 50))
                {
                    // For example, if a block began at offset 200, the first matrix change after
                    // it closes is dropped and the counter is reset, so later ones are copied.
                    this.generatorInstance = 0;
                }
            }
        }

        /// <summary>
        /// Mode flag exposed as CopyAssembly. True selects copying and false selects name
        /// collection.
        /// </summary>
        private bool previousNode;

        private byte[] handlerCount;
        /// <summary>
        /// Destination for copied bytes in copy mode.
        /// </summary>
        private DeploymentOptions nextNames;

        private int fontSet;
        /// <summary>
        /// Start offset of the current or last OCG block, or zero after a reset.
        /// </summary>
        private long generatorInstance;
        private List<string> nodeID;

    }
}
