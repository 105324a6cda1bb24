/*
 * Reads a page or form content stream and works in one of two modes chosen by DisableBuilder. In
 * collect mode, EditDatabase gathers the /Contents text of every marked-content section whose
 * property dictionary has /Subtype /BatesN, descending into form XObjects. In remove mode,
 * UpdateMenu copies each operator's original bytes into the FindTeltanex output stream except
 * those inside a BatesN section, which drops those sections from the rewritten content. Both modes
 * run from the base parser's per-operator callback and share the marked-content counters, so one
 * instance should serve a single pass over one stream.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encryption;
using MivaFen.Core.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Per-operator handler over PdfContentParser; each instance owns its output stream and
    /// collected texts, and form XObjects get a fresh instance.
    /// </summary>
    internal class DeviceFactory : PdfContentParser
    {
        /// <summary>
        /// False selects collecting through EditDatabase; true selects removing through UpdateMenu.
        /// </summary>
        bool removeMode;
        byte[] copyBuffer;
        PdfBlockStream outputStream;
        /// <summary>
        /// Nesting depth inside a BatesN section: 0 means outside, and it rises on every
        /// begin-marked-content while inside so the matching end is found.
        /// </summary>
        int markedContentDepth;
        /// <summary>
        /// Stream offset of the BDC that opened the current BatesN section, or -1 when none is
        /// open; UpdateMenu uses it to recognise the end that closes the section.
        /// </summary>
        long batesStartIndex;
        List<string> batesTexts;
        internal DeviceFactory(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
        {
            batesTexts = new List<string>();
            outputStream = new PdfBlockStream();
            // Operator bytes are copied through this 16 KB buffer in chunks, so long operators
            // such as inline images need no buffer of their own.
            copyBuffer = new byte[16 * 1024];
            markedContentDepth = 0;
            batesStartIndex = -1L;
        }
        internal bool DisableBuilder { get { return removeMode; } set { removeMode = value; } }
        /// <summary>
        /// Setting this lets the caller choose where the rewritten content goes; the constructor
        /// supplies an empty PdfBlockStream.
        /// </summary>
        internal PdfBlockStream FindTeltanex { get { return outputStream; } set { outputStream = value; } }
        internal List<string> SelectActivator { get { return batesTexts; } }
        /// <summary>
        /// Routes every operator the base parser reports to the handler for the current mode.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (removeMode)
            {
                UpdateMenu(op, doubleOperands, objectOperands, ancestors);
            }
            else
            {
                EditDatabase(op, doubleOperands, objectOperands, ancestors);
            }
        }
        internal void EditDatabase(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Only Do operators naming a /Form XObject are followed; image XObjects and unresolved
            // names are ignored here.
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                PdfCosStream xObject = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;
                if (xObject != null)
                {
                    string subtype = xObject.ExitReference("/Subtype", "");
                    if (subtype == "/Form")
                    {
                        // The ancestors set holds the forms currently being parsed up the call
                        // chain, so a form that draws itself directly or indirectly is skipped
                        // instead of recursing without end.
                        if (ancestors.Contains(xObject))
                        {
                            return;
                        }
                        bool added = ancestors.Add(xObject);
                        // The nested parser shares the container and work buffer and inherits the
                        // mode, then parses the form's decoded stream with the same ancestors set.
                        DeviceFactory formParser = new DeviceFactory(contentStreamContainer, workBuffer);
                        // The form's /Parent points at the current context only while its content
                        // is parsed, and is cleared afterwards.
                        xObject[PdfNames.Parent] = (context as PdfCosDictionary);
                        formParser.Context = xObject;
                        formParser.DisableBuilder = removeMode;
                        formParser.ParseContent(xObject.DecodedStream, false, true, ancestors);
                        xObject[PdfNames.Parent] = null;
                        // Texts found inside the form are appended after those already collected,
                        // so their order follows drawing order.
                        for (int index = 0; index < formParser.SelectActivator.Count; index++)
                        {
                            batesTexts.Add(formParser.SelectActivator[index]);
                        }
                        // Removing the form after its parse lets the same form be drawn again
                        // elsewhere without being mistaken for a cycle.
                        bool removed = ancestors.Remove(xObject);
                    }
                }
            }
            else
            {
                if (op == PdfContentStreamOperatorType.BeginImage)
                {
                    // The inline image dictionary is read only to move the stream past it; its
                    // data is skipped byte by byte below.
                    PdfCosDictionary imageDictionary = valuesToken.FreeQueue(workBuffer, 0L, 0);
                    int current = valuesToken.DisconnectProject.ReadByte();
                    // A byte 13 directly followed by 10 is consumed as one separator before the
                    // data starts.
                    if (current == 13)
                    {
                        if (valuesToken.DisconnectProject.Peek() == 10)
                        {
                            current = valuesToken.DisconnectProject.ReadByte();
                        }
                    }
                    int previous = 0;
                    // Scans until byte 69 is followed by 73, the next byte passes
                    // AssistantDesigner.DisconnectProject, and the byte before the 69 passes it
                    // too or is 62 or 126; otherwise data ends only at end of stream.
                    while (current != -1)
                    {
                        if (current == 69)
                        {
                            current = valuesToken.DisconnectProject.ReadByte();
                            if (current == 73 &&
                                    AssistantDesigner.DisconnectProject(valuesToken.DisconnectProject.Peek()) &&
                                    (AssistantDesigner.DisconnectProject(previous) || previous == 62 || previous == 126))
                            {
                                break;
                            }
                        }
                        previous = current;
                        current = valuesToken.DisconnectProject.ReadByte();
                    }
                }
                else
                {
                    if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
                    {
                        // Only property lists given as a dictionary second operand are inspected;
                        // a name operand fails the cast and is ignored.
                        if (objectOperands.Count > 1)
                        {
                            PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                            if (properties != null && properties.ExitReference("/Subtype", "") == "/BatesN")
                            {
                                string contents = properties.ExitReference("/Contents", "");
                                // Sections with missing or empty /Contents add nothing to the
                                // list.
                                if (contents != "")
                                {
                                    batesTexts.Add(contents);
                                }
                            }
                        }
                    }
                }
            }
        }
        internal void UpdateMenu(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Length of the current operator's raw bytes, taken from the base parser's offsets
            // before anything moves the stream.
            long remaining = base.operatorEndIndex - base.operatorStartIndex;
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Inside an open BatesN section every BDC only deepens the nesting, even another
                // BatesN one.
                if (markedContentDepth > 0)
                {
                    markedContentDepth++;
                }
                else
                {
                    if (objectOperands.Count > 1)
                    {
                        PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                        if (properties != null)
                        {
                            // A BatesN BDC at depth 0 opens a section: depth becomes 1 and its
                            // start offset is kept, so the BDC itself is never copied.
                            if (properties.ExitReference("/Subtype", "") == "/BatesN")
                            {
                                markedContentDepth++;
                                batesStartIndex = base.operatorStartIndex;
                            }
                        }
                    }
                }
            }
            else
            {
                if (op == PdfContentStreamOperatorType.BeginMarkedContent)
                {
                    if (markedContentDepth > 0)
                    {
                        markedContentDepth++;
                    }
                }
                else
                {
                    // An EMC outside any section leaves the depth at 0 and is copied like other
                    // operators.
                    if (op == PdfContentStreamOperatorType.EndMarkedContent)
                    {
                        if (markedContentDepth > 0)
                        {
                            markedContentDepth--;
                        }
                    }
                }
            }
            // Copying happens only at depth 0. For example, BDC(BatesN) … BDC … EMC … EMC goes 1,
            // 2, 1, 0; the last EMC reaches 0 but still has batesStartIndex set, so it is dropped
            // and the offset reset.
            if (markedContentDepth == 0)
            {
                if (op != PdfContentStreamOperatorType.EndMarkedContent ||
                        op == PdfContentStreamOperatorType.EndMarkedContent && batesStartIndex < 0L)
                {
                    base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                    // The stream is moved back to the operator's start so its exact original
                    // bytes, operands included, are written out.
                    valuesToken.DisconnectProject.Position = base.operatorStartIndex;
                    for (; remaining > 0L;)
                    {
                        // Each pass copies at most the buffer length; the Int32 conversion is in
                        // range because the minimum is capped by 16 KB.
                        int count = Convert.ToInt32(Math.Min(remaining, copyBuffer.Length));
                        count = valuesToken.DisconnectProject.Read(copyBuffer, 0, count);
                        outputStream.Write(copyBuffer, 0, count);
                        remaining -= count;
                    }
                }
                // Closing the section resets the offset so that later EMCs at depth 0 are copied
                // again.
                if (op == PdfContentStreamOperatorType.EndMarkedContent && batesStartIndex >= 0L)
                {
                    batesStartIndex = -1L;
                }
            }
        }
    }
}
