/*
 * Strips or scans PDF content, depending on the OpenToolbox flag, which HandleOperator checks for
 * every operator. With the flag set, CleanView copies each operator's raw bytes into the
 * DisposeFile stream. It leaves out every operator from a qualifying property-list marked-content
 * begin through its matching end. With the flag clear, DeleteAction collects strings from
 * qualifying property lists into OpenDisk, recurses into qualifying XObject streams with a child
 * parser and merges the child's strings. It also skips inline image bytes. The shared ancestors
 * set stops a stream from being parsed inside itself.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Represents clean pdf document content parser.
    /// </summary>
    internal class MenuType : PdfContentParser
    {
        /// <summary>
        /// Mode flag read by HandleOperator for every operator: true strips marked content, false
        /// collects strings.
        /// </summary>
        private bool cleanText;
        /// <summary>
        /// Chunk buffer for copying operator bytes; a 40000-byte operator is copied as 16384, 16384
        /// and 7232 bytes.
        /// </summary>
        private byte[] copyBuffer;
        private PdfBlockStream cleanContent;
        /// <summary>
        /// Nesting depth inside a section being dropped; zero means operators are copied.
        /// </summary>
        private int markedContentLevel;
        /// <summary>
        /// Start offset of the dropped section's opening operator, or -1 when none is open.
        /// </summary>
        private long markedContentStart;
        /// <summary>
        /// Strings gathered by DeleteAction, including those merged from nested XObject parsers.
        /// </summary>
        private List<string> actualTexts;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuType" /> class.
        /// </summary>
        /// <param name="container">The content stream container.</param>
        /// <param name="buffer">The work buffer.</param>
        internal MenuType(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
        {
            actualTexts = new List<string>();
            cleanContent = new PdfBlockStream();
            copyBuffer = new byte[16384];
            markedContentLevel = 0;
            markedContentStart = -1;
        }

        /// <summary>
        /// Gets or sets value indicating whether to clean text.
        /// </summary>
        internal bool OpenToolbox
        {
            get
            {
                return cleanText;
            }

            set
            {
                cleanText = value;
            }
        }

        /// <summary>
        /// Gets or sets clean content.
        /// </summary>
        internal PdfBlockStream DisposeFile
        {
            get
            {
                return cleanContent;
            }

            set
            {
                cleanContent = value;
            }
        }

        internal List<string> OpenDisk 
        {
            get
            {
                return actualTexts;
            }
        }

        /// <summary>
        /// Dispatches each parsed operator by mode, so OpenToolbox must be set before parsing
        /// starts.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (cleanText)
            {
                CleanView(op, doubleOperands, objectOperands, ancestors);
            }
            else
            {
                DeleteAction(op, doubleOperands, objectOperands, ancestors);
            }
        }

        internal void DeleteAction(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName objectName = objectOperands[0] as PdfCosName;
                // Looks the operand name up under the XObject key of the current context; results
                // that are not streams are ignored.
                PdfCosStream xObjectStream = PdfContentStreamContainer.UnregisterDevice(context as PdfCosDictionary, PdfNames.XObject, objectName) as PdfCosStream;
                if (xObjectStream != null)
                {
                    if (xObjectStream.SaveTeltanex(TreeNodeService.ClearVector(439), "") == TreeNodeService.ClearVector(14871))
                    {
                        // Returning here stops a stream that is already being parsed higher up
                        // from recursing forever.
                        if (ancestors.Contains(xObjectStream))
                        {
                            return;
                        }

                        ancestors.Add(xObjectStream);
                        // The child shares this parser's container and work buffer but keeps its
                        // own string list and output stream.
                        MenuType xObjectCleaner = new MenuType(contentStreamContainer, workBuffer);
                        // The stream points to the current context as its parent only while the
                        // nested parse runs, then the link is cleared.
                        xObjectStream[PdfNames.Parent] = context as PdfCosDictionary;
                        xObjectCleaner.Context = xObjectStream;
                        xObjectCleaner.OpenToolbox = cleanText;
                        xObjectCleaner.ParseContent(xObjectStream.DecodedStream, false, true, ancestors);
                        xObjectStream[PdfNames.Parent] = null;
                        for (int i = 0; i < xObjectCleaner.OpenDisk.Count; i++)
                        {
                            actualTexts.Add(xObjectCleaner.OpenDisk[i]);
                        }

                        // Removed after the parse, so the same stream can still be parsed again
                        // from a sibling position.
                        ancestors.Remove(xObjectStream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                //skip image data
                rootKeywords.CheckVector(workBuffer, 0, 0);
                // Image data begins after the operator; a CR followed by LF is consumed as a
                // single line break.
                int j = rootKeywords.IncreaseDevice.ReadByte();

                if (j == 13)  //CR
                {
                    if (rootKeywords.IncreaseDevice.Peek() == 10) //LF
                    {
                        j = rootKeywords.IncreaseDevice.ReadByte();
                    }
                }

                int previous = 0;
                while (j != -1)
                {
                    if (j == 'E')
                    {
                        j = rootKeywords.IncreaseDevice.ReadByte();
                        if (j == 'I' && WindowLayout.IncreaseDevice(rootKeywords.IncreaseDevice.Peek()))
                        {
                            if (WindowLayout.IncreaseDevice(previous) || previous == '>' || previous == '~')
                            {
                                break;
                            }
                        }
                    }

                    previous = j;
                    j = rootKeywords.IncreaseDevice.ReadByte();
                }
            }
            //tagged pdf
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null && properties.SaveTeltanex(TreeNodeService.ClearVector(439), "") == TreeNodeService.ClearVector(450727))
                    {
                        // Only non-empty strings are kept; an absent entry yields "" and is
                        // skipped.
                        string actualText = properties.SaveTeltanex(TreeNodeService.ClearVector(452235), "");
                        if (actualText != "")
                        {
                            actualTexts.Add(actualText);
                        }
                    }
                }
            }

        }

        internal void CleanView(PdfContentStreamOperatorType op, double[] operands, List<PdfCosObject> operandObjects, HashSet<PdfCosDictionary> ancestors)
        {
            // Byte length of the current operator, including its operands, used by the copy loop
            // below.
            long operation = operatorEndIndex - operatorStartIndex;
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Once a section is being dropped, every marked-content begin only deepens the
                // count, whether it qualifies or not. A qualifying begin at depth zero opens the
                // section and records its start.
                if (markedContentLevel > 0)
                {
                    markedContentLevel++;
                }
                else if (operandObjects.Count > 1)
                {
                    PdfCosDictionary properties = operandObjects[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        if (properties.SaveTeltanex(TreeNodeService.ClearVector(439), "") == TreeNodeService.ClearVector(450727))
                        {
                            markedContentLevel++;
                            markedContentStart = operatorStartIndex;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                if (markedContentLevel > 0)
                {
                    markedContentLevel++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (markedContentLevel > 0)
                {
                    markedContentLevel--;
                }
            }

            // Trace: a qualifying begin takes the depth from 0 to 1, an inner begin takes it to 2,
            // and two ends bring it back to 0. All four operators and everything between them are
            // left out.
            if (markedContentLevel == 0)
            {
                // An end at depth zero is copied only if no dropped section was open. The end that
                // closes a dropped section is left out here, and markedContentStart is then reset.
                if (op != PdfContentStreamOperatorType.EndMarkedContent || (op == PdfContentStreamOperatorType.EndMarkedContent && markedContentStart < 0))
                {
                    base.HandleOperator(op, operands, operandObjects, ancestors);
                    // Rewinds to the operator's first byte so the raw text is copied from the
                    // start, whatever position the base handling left.
                    rootKeywords.IncreaseDevice.Position = operatorStartIndex;
                    while (operation > 0)
                    {
                        int count = (int)Math.Min(operation, copyBuffer.Length);
                        count = rootKeywords.IncreaseDevice.Read(copyBuffer, 0, count);
                        cleanContent.Write(copyBuffer, 0, count);
                        operation -= count;
                    }
                }

                if (op == PdfContentStreamOperatorType.EndMarkedContent)
                {
                    if (markedContentStart >= 0)
                    {
                        markedContentStart = -1;
                    }
                }
            }
        }
    }
}
