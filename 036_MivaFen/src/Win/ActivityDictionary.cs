/*
 * Scans a PDF content stream and sets three flags: one when an RGB color operator appears, one for
 * CMYK operators and one for gray operators. Each flag is also set when a color-space operator
 * names the matching one of three ProcessAttribute.JoinLine names. Form XObjects drawn by the
 * stream are parsed by a new instance of this parser, and their flags are OR-ed into the caller's,
 * so the flags cover nested content. Inline image data is read past up to its end marker. Flags
 * only ever change from false to true.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Content;

namespace MivaFen.Win
{
    internal class ActivityDictionary : PdfContentParser
    {
        private bool optionsHandle;
        private bool keywordsLength;
        private bool filterHeader;

        internal ActivityDictionary(PdfContentStreamContainer reasonSet, byte[] wrapperSet)
            : base(reasonSet, wrapperSet)
        {
        }

        internal bool GenerateDeployment
        {
            get
            {
                return optionsHandle;
            }
        }

        internal bool RegisterVector
        {
            get
            {
                return keywordsLength;
            }
        }

        internal bool DeleteConnection
        {
            get
            {
                return filterHeader;
            }
        }

        /// <summary>
        /// Dispatches on the operator; operators not handled here leave the flags unchanged. The
        /// ancestors set holds the form streams on the current nesting path and is shared with
        /// nested parsers.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                PdfCosStream formXObjectStream = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.XObject, resourceName) as PdfCosStream;
                if (formXObjectStream != null)
                {
                    // Only streams whose entry under the first JoinLine key equals the second
                    // JoinLine value are descended into; other streams fall through with no
                    // effect.
                    if (formXObjectStream.CloneRegistry(ProcessAttribute.JoinLine(1103), "") == ProcessAttribute.JoinLine(14802))
                    {
                        // A form already on the current nesting path is skipped, so a form that
                        // draws itself, directly or through another form, cannot recurse forever.
                        if (ancestors.Contains(formXObjectStream))
                        {
                            return;
                        }
                        // The form is added before parsing and removed after, so the set tracks
                        // only the current path, and the same form drawn twice side by side is
                        // scanned both times.
                        bool tooEvents = ancestors.Add(formXObjectStream);
                        ActivityDictionary filterConfig = new ActivityDictionary(new PdfFormXObject(formXObjectStream), workBuffer);
                        // While the child parser runs, the form carries the current context as its
                        // Parent entry; the entry is set back to null right after parsing.
                        formXObjectStream[PdfNames.Parent] = context as PdfCosDictionary;
                        filterConfig.Context = formXObjectStream;
                        filterConfig.ParseContent(formXObjectStream.DecodedStream, false, true, ancestors);
                        formXObjectStream[PdfNames.Parent] = null;
                        // Child flags are OR-ed in, so a gray operator inside a doubly nested form
                        // sets filterHeader on every enclosing parser up to the page.
                        optionsHandle = optionsHandle || filterConfig.GenerateDeployment;
                        keywordsLength = keywordsLength || filterConfig.RegisterVector;
                        filterHeader = filterHeader || filterConfig.DeleteConnection;
                        bool gs = ancestors.Remove(formXObjectStream);
                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary; the byte reads below continue from where the
                // dictionary ends.
                PdfCosDictionary retryPolicy = syncObjectHeader.ProcessResource(workBuffer, 0L, 0);

                // The first byte after the dictionary is consumed here, and a CR directly followed
                // by LF counts as one separator, so syncConfig later holds LF rather than CR.
                int offsetHeader = syncObjectHeader.CloneStore.ReadByte();
                if (offsetHeader == '\r')
                {
                    if (syncObjectHeader.CloneStore.Peek() == '\n')
                    {
                        offsetHeader = syncObjectHeader.CloneStore.ReadByte();
                    }
                }

                // Holds the byte read just before the current one, starting at 0.
                int syncConfig = 0;

                while (offsetHeader != -1)
                {
                    if (offsetHeader == 'E')
                    {
                        offsetHeader = syncObjectHeader.CloneStore.ReadByte();
                        if (offsetHeader == 'I')
                        {
                            if (ActionQueue.CloneStore(syncObjectHeader.CloneStore.Peek()))
                            {
                                if (ActionQueue.CloneStore(syncConfig) || syncConfig == '>' || syncConfig == '~')
                                {
                                    break;
                                }
                            }
                        }
                    }

                    syncConfig = offsetHeader;
                    offsetHeader = syncObjectHeader.CloneStore.ReadByte();
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The operand name is compared with three JoinLine names, one per flag; any other
                // name leaves the flags as they are.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                
                optionsHandle = optionsHandle || colorSpaceName.Value == ProcessAttribute.JoinLine(14929);
                keywordsLength = keywordsLength || colorSpaceName.Value == ProcessAttribute.JoinLine(14950);
                filterHeader = filterHeader || colorSpaceName.Value == ProcessAttribute.JoinLine(14906);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Fill color spaces are checked against the same three names as stroke ones, so
                // either operator can set a flag.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                
                optionsHandle = optionsHandle || colorSpaceName.Value == ProcessAttribute.JoinLine(14929);
                keywordsLength = keywordsLength || colorSpaceName.Value == ProcessAttribute.JoinLine(14950);
                filterHeader = filterHeader || colorSpaceName.Value == ProcessAttribute.JoinLine(14906);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                optionsHandle = true;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                keywordsLength = true;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                filterHeader = true;
            }
        }
    }
}
