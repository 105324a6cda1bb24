/*
 * Walks a content stream in one of two modes chosen by ViewConnection. In collect mode it gathers
 * non-empty names from marked-content property lists that match a lookup value, and it recurses
 * into XObject streams that match another lookup value, merging each child parser's names into its
 * own list. The shared ancestors set blocks cycles. In remove mode it copies each operator's raw
 * bytes into AddAssembly, except those inside marked-content spans whose property list matches. A
 * depth counter tracks nesting within those spans.
 */
namespace MivaFen.Wpf
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;

    internal class MenuSite : PdfContentParser
    {
        /// <summary>
        /// False collects names. True copies the stream with the matching spans removed.
        /// </summary>
        bool removeMode;
        /// <summary>
        /// Holds the chunks of at most 16384 bytes that PublishDisk uses to copy each operator.
        /// </summary>
        byte[] copyBuffer;
        PdfBlockStream outputStream;
        /// <summary>
        /// Nesting depth inside the span being dropped. Zero means bytes are being copied.
        /// </summary>
        int skipDepth;
        /// <summary>
        /// Offset of the operator that opened the dropped span, or -1 when no span is pending.
        /// </summary>
        long skipStartPosition;
        List<string> collectedNames;

        internal MenuSite(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
        { collectedNames = new List<string>(); outputStream = new PdfBlockStream(); copyBuffer = new byte[16384]; skipDepth = 0; skipStartPosition = -1; }

        internal bool ViewConnection { get { return removeMode; } set { removeMode = value; } }

        internal PdfBlockStream AddAssembly { get { return outputStream; } set { outputStream = value; } }

        internal List<string> ToggleBookmark { get { return collectedNames; } }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Remove mode hands every operator to PublishDisk, so UncheckProcess never runs in
            // that mode.
            if (removeMode)
            { PublishDisk(op, doubleOperands, objectOperands, ancestors); return; }
            UncheckProcess(op, doubleOperands, objectOperands, ancestors);
        }

        internal void UncheckProcess(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var xobjectName = objectOperands[0] as PdfCosName;
                // Resolves the name operand under PdfNames.XObject for the current context. A
                // result that is not a stream is ignored.
                var xobject = PdfContentStreamContainer.DeleteDialog(context as PdfCosDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;
                if (xobject != null)
                {
                    if (xobject.DetachIcon(MemoryInfo.BatchBuildMethod(510), "") == MemoryInfo.BatchBuildMethod(14802))
                    {
                        // If this XObject is already on the current recursion chain, it is skipped
                        // to stop an infinite descent.
                        if (ancestors.Contains(xobject))
                        { return; }
                        bool added = ancestors.Add(xobject);
                        var childParser = new MenuSite(contentStreamContainer, workBuffer);
                        // Parent points at the current context only while the child parses. It is
                        // cleared again at 147.
                        xobject[PdfNames.Parent] = context as PdfCosDictionary;
                        // The child shares the container and work buffer and inherits the current
                        // mode.
                        childParser.Context = xobject; childParser.ViewConnection = removeMode;
                        childParser.ParseContent(xobject.DecodedStream, false, true, ancestors);
                        xobject[PdfNames.Parent] = null;
                        for (int i = 0; i < childParser.ToggleBookmark.Count; i++)
                        {
                            collectedNames.Add(childParser.ToggleBookmark[i]);
                        }
                        // Only the active chain blocks recursion, so a later sibling use of the
                        // same XObject is parsed again.
                        ancestors.Remove(xobject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary, then skips the data bytes that follow it.
                PdfCosDictionary imageDictionary = outputList.CheckBuilder(workBuffer, 0L, 0);
                int current = outputList.AttachEmulator.ReadByte();
                // A 13 followed by a 10 is consumed together as one separator before the data.
                if (current == 13)
                {
                    if (outputList.AttachEmulator.Peek() == 10) { current = outputList.AttachEmulator.ReadByte(); }
                }
                int previous = 0;
                while (current != -1)
                {
                    if (current == 69)
                    {
                        current = outputList.AttachEmulator.ReadByte();
                        // Stops after a 69 then 73 pair, but only when the next byte passes
                        // PathSite.AttachEmulator and the byte before the 69 either passes it or
                        // is 62 or 126.
                        if (current == 73 && PathSite.AttachEmulator(outputList.AttachEmulator.Peek()) && (PathSite.AttachEmulator(previous) || previous == 62 || previous == 126))
                        { return; }
                    }
                    previous = current;
                    current = outputList.AttachEmulator.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            { if (objectOperands.Count > 1) { var properties = objectOperands[1] as PdfCosDictionary; if (properties != null && properties.DetachIcon(MemoryInfo.BatchBuildMethod(510), "") == MemoryInfo.BatchBuildMethod(452285)) { string name = properties.DetachIcon(MemoryInfo.BatchBuildMethod(450000), ""); if (name != "") { collectedNames.Add(name); } } } }
        }

        internal void PublishDisk(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Byte length of the current operator and its operands, taken from the start and end
            // offsets.
            long remaining = operatorEndIndex - operatorStartIndex;
            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Any nested marked-content start deepens an active skip. At depth zero only a
                // matching property list starts one and records its offset.
                if (skipDepth > 0) { skipDepth++; }
                else
                { if (objectOperands.Count > 1) { var properties = objectOperands[1] as PdfCosDictionary; if (properties != null) { if (properties.DetachIcon(MemoryInfo.BatchBuildMethod(510), "") == MemoryInfo.BatchBuildMethod(452285)) { skipDepth++; skipStartPosition = operatorStartIndex; } } } }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            { if (skipDepth > 0) skipDepth++; }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent && skipDepth > 0) skipDepth--;
            if (skipDepth == 0)
            {
                // Trace: a matching span opens (depth 1), a nested span opens (depth 2), then two
                // ends return the depth to 0. The final end is not copied because
                // skipStartPosition is still set, and the offset is then reset at 209.
                if (op != PdfContentStreamOperatorType.EndMarkedContent || op == PdfContentStreamOperatorType.EndMarkedContent && skipStartPosition < 0)
                {
                    base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                    // Rewinds to the operator's start because parsing has already read past it,
                    // then copies the exact byte range.
                    outputList.AttachEmulator.Position = operatorStartIndex;
                    while (remaining > 0L)
                    {
                        int count = (int)Math.Min(remaining, (long)copyBuffer.Length);
                        count = outputList.AttachEmulator.Read(copyBuffer, 0, count);
                        outputStream.Write(copyBuffer, 0, count);
                        remaining -= count;
                    }
                }
                if (op == PdfContentStreamOperatorType.EndMarkedContent && skipStartPosition >= 0L)
                {
                    skipStartPosition = -1;
                }
            }
        }
    }
}
