/*
 * Parses page or form content and records three flags. SetRgb operators set HideBookmark, SetCmyk
 * operators set SearchClient and SetGray operators set EnableDeployment. Each flag is also set
 * when a color-space operator names a matching decoded value. Flags only ever turn on. Form
 * XObjects drawn by the content are parsed by a child NodeCollection, and its flags are merged in.
 * Inline image bytes are read past so the parser resumes after the image data.
 */
using System;
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;


namespace MivaFen.Xamarin.Mac
{
    internal class NodeCollection : PdfContentParser
    {
        private bool reasonMap;
        private bool wrapperLength;
        private bool lastData;
        internal NodeCollection(PdfContentStreamContainer activeOptions, byte[] parentFilter) : base(activeOptions, parentFilter)
        {
            
        }

        internal bool HideBookmark
        {
            get { return this.reasonMap; }
        }

        internal bool SearchClient
        {
            get { return this.wrapperLength; }
        }

        internal bool EnableDeployment
        {
            get { return this.lastData; }
        }
        
        /// <summary>
        /// Operators not listed here are ignored. Each branch that reads objectOperands uses the
        /// first operand.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var cosName = objectOperands[0] as PdfCosName;
                // Resolves the XObject name through the current context's XObject resources. A
                // name that does not resolve to a stream is ignored.
                var cosStream = PdfContentStreamContainer.UnregisterDevice(this.context as PdfCosDictionary, PdfNames.XObject, cosName) as PdfCosStream;
                if (cosStream != null)
                {

                    // Only streams whose SaveTeltanex lookup equals the second decoded value are
                    // parsed as nested content.
                    if(cosStream.SaveTeltanex(TreeNodeService.ClearVector(439), "") ==  TreeNodeService.ClearVector(14871))
                    {

                        // ancestors holds the forms currently being parsed on this path, so a form
                        // that draws itself, directly or through others, is not parsed again.
                        if (ancestors.Contains(cosStream))
                            return;//infinite loop

                        var secondBit = ancestors.Add(cosStream);

                        var formXObject = new PdfFormXObject(cosStream);
                        // The child parser shares this parser's work buffer and the ancestors set.
                        var rundownDelayMs = new NodeCollection(formXObject, this.workBuffer);
                        // The Parent link is set only while the child parses, then cleared so the
                        // stream is left as it was found.
                        cosStream[PdfNames.Parent] = this.context as PdfCosDictionary;//to find graphic state parameter
                        rundownDelayMs.Context = cosStream;
                        rundownDelayMs.ParseContent(cosStream.DecodedStream, false, true, ancestors);

                        cosStream[PdfNames.Parent] = null;

                        reasonMap = reasonMap || rundownDelayMs.HideBookmark;
                        wrapperLength = wrapperLength || rundownDelayMs.SearchClient;
                        lastData = lastData || rundownDelayMs.EnableDeployment;

                        // Removing the form after parsing lets a sibling draw the same form again;
                        // only recursion on one path is blocked.
                        ancestors.Remove(cosStream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                this.rootKeywords.CheckVector(this.workBuffer, 0, 0);
                // A leading 0x0D byte is consumed together with a following 0x0A, so the pair
                // counts as one separator.
                var securityOption = this.rootKeywords.IncreaseDevice.ReadByte();
                if (securityOption == 0x0D)
                {
                    if (this.rootKeywords.IncreaseDevice.Peek() == 0x0A)
                    {
                        securityOption = this.rootKeywords.IncreaseDevice.ReadByte();
                    }
                }

                int lastByte = 0;

                // Scans byte by byte until a 0x45 byte followed by 0x49 appears. The byte after it
                // must pass WindowLayout.IncreaseDevice. The byte before it must pass that check
                // or be 0x3E or 0x7E. It also stops at end of stream (-1).
                while (securityOption != -1)
                {
                    if (securityOption == 0x45)
                    {
                        securityOption = this.rootKeywords.IncreaseDevice.ReadByte();
                        if (securityOption == 0x49)
                        {
                            if (WindowLayout.IncreaseDevice(this.rootKeywords.IncreaseDevice.Peek()))
                            {
                                if (WindowLayout.IncreaseDevice(lastByte) || lastByte == 0x3E || lastByte == 0x7E)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // lastByte is the byte before the current one; it is checked when a possible
                    // end marker is found.
                    lastByte = securityOption;
                    securityOption = this.rootKeywords.IncreaseDevice.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                var cosName = objectOperands[0] as PdfCosName;
                // The same three name comparisons are made for stroke and fill color spaces.
                reasonMap = reasonMap || cosName.Value == TreeNodeService.ClearVector(15597);
                wrapperLength = wrapperLength || cosName.Value == TreeNodeService.ClearVector(15618);
                lastData = lastData || cosName.Value == TreeNodeService.ClearVector(15574);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                var cosName = objectOperands[0] as PdfCosName;
                reasonMap = reasonMap || cosName.Value == TreeNodeService.ClearVector(15597);
                wrapperLength = wrapperLength || cosName.Value == TreeNodeService.ClearVector(15618);
                lastData = lastData || cosName.Value == TreeNodeService.ClearVector(15574);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                reasonMap = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                wrapperLength = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                lastData = true;
            }
        }
    }
}
