/*
 * Finds which color families a content stream uses by overriding the operator callback of
 * PdfContentParser. Handled operators set one of three flags, recurse into a form XObject, or skip
 * inline image bytes. Each nested form gets its own DirectorySettings instance that shares the
 * openForms stack. Its flags are OR-merged into the caller after parsing, so a flag set anywhere
 * in the form tree shows on the outermost parser. Flags only ever change from false to true, so
 * DisableFile, DeleteBitmap and ViewGroup are meaningful once parsing has finished.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    /// <summary>
    /// Scans a content stream, including nested form XObjects, and records whether
    /// RGB, CMYK or gray colors are used by the drawing operators.
    /// </summary>
    internal class DirectorySettings : PdfContentParser
    {
        #region Fields

        /// <summary>
        /// Set by the RGB color operators or by a matching color-space name; read through
        /// DisableFile.
        /// </summary>
        private bool captionCollection;
        /// <summary>
        /// Set by the CMYK color operators or by a matching color-space name; read through
        /// DeleteBitmap.
        /// </summary>
        private bool userDataToken;
        /// <summary>
        /// Set by the gray color operators or by a matching color-space name; read through
        /// ViewGroup.
        /// </summary>
        private bool optionsAvailable;
        /// <summary>
        /// Forms currently being parsed along this chain, outermost first. One list is shared by a
        /// parser and all its nested parsers, so it acts as the recursion stack for cycle
        /// detection.
        /// </summary>
        private List<PdfCosStream> openForms = new List<PdfCosStream>();

        #endregion Fields

        #region Constructors

        internal DirectorySettings(PdfContentStreamContainer dataSet, byte[] keywordsList) : base(dataSet, keywordsList) { }

        #endregion Constructors

        #region Properties

        internal bool DisableFile
        {
            get { return captionCollection; }
        }

        internal bool DeleteBitmap
        {
            get { return userDataToken; }
        }

        internal bool ViewGroup
        {
            get { return optionsAvailable; }
        }

        #endregion Properties

        #region Methods

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                // Resolves the operand name through the current context's XObject resources; a
                // result that is not a stream becomes null and the operator is ignored.
                PdfCosStream xObject = PdfContentStreamContainer.ReduceTextFile(context as PdfCosDictionary, PdfNames.XObject, resourceName) as PdfCosStream;
                if (xObject != null)
                {
                    // Only streams whose EnableComponent result equals this ConditionToken value
                    // are scanned as forms; any other XObject contributes no flags.
                    if (xObject.EnableComponent(ConditionToken.NavigateActivity(1103), "") == ConditionToken.NavigateActivity(14486))
                    {
                        // A form already on the shared stack is reached again through its own
                        // ancestors; returning here stops the endless recursion such a cycle would
                        // cause.
                        if (openForms.Exists(s => ReferenceEquals(s, xObject))) return;
                        DirectorySettings formParser = new DirectorySettings(new PdfFormXObject(xObject), workBuffer);
                        formParser.openForms = openForms;
                        // The form's Parent entry points at the caller's context while the form is
                        // parsed, and is cleared after parsing returns.
                        xObject[PdfNames.Parent] = context as PdfCosDictionary;
                        formParser.Context = xObject;
                        openForms.Add(xObject);
                        try
                        {
                            formParser.ParseContent(xObject.DecodedStream, false, true);
                        }
                        finally
                        {
                            // Pops the entry pushed just before the parse, even when parsing
                            // throws, so the shared stack stays balanced for sibling forms.
                            openForms.RemoveAt(openForms.Count - 1);
                        }
                        xObject[PdfNames.Parent] = null;
                        // OR-merge, so color use inside the form also marks the stream that
                        // invoked it.
                        captionCollection = captionCollection || formParser.DisableFile;
                        userDataToken = userDataToken || formParser.DeleteBitmap;
                        optionsAvailable = optionsAvailable || formParser.ViewGroup;
                        return;
                    }
                }
                return;
            }

            if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // After its dictionary, an inline image carries raw bytes; ReadImageData consumes
                // them up to the end marker so the scan resumes after the image.
                PdfCosDictionary imageDictionary = activeTimer.AddOutline(workBuffer, 0, 0);
                ReadImageData(imageDictionary);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The color-space name is compared against three ConditionToken strings; a name
                // that matches none leaves every flag unchanged.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                captionCollection = captionCollection || colorSpaceName.Value == ConditionToken.NavigateActivity(14613);
                userDataToken = userDataToken || colorSpaceName.Value == ConditionToken.NavigateActivity(14634);
                optionsAvailable = optionsAvailable || colorSpaceName.Value == ConditionToken.NavigateActivity(14590);
                return;
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same comparison as for the stroke color space.
                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                captionCollection = captionCollection || colorSpaceName.Value == ConditionToken.NavigateActivity(14613);
                userDataToken = userDataToken || colorSpaceName.Value == ConditionToken.NavigateActivity(14634);
                optionsAvailable = optionsAvailable || colorSpaceName.Value == ConditionToken.NavigateActivity(14590);
                return;
            }

            // Direct color operators set their flag whatever their operands are.
            if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
            {
                captionCollection = true;
                return;
            }

            if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
            {
                userDataToken = true;
                return;
            }

            if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
            {
                optionsAvailable = true;
                return;
            }
        }

        /// <summary>
        /// Advances the reader past inline image data to just after an accepted 'EI' marker, or to
        /// end of stream. The image dictionary is not consulted, so the data length is found only
        /// by scanning.
        /// </summary>
        void ReadImageData(PdfCosDictionary imageDictionary)
        {
            // A single whitespace byte separates the data from the start marker; a CR followed by
            // LF is consumed as one separator.
            int b = activeTimer.ReduceNetwork.ReadByte();
            if (b == 13)
            {
                if (activeTimer.ReduceNetwork.Peek() == 10) b = activeTimer.ReduceNetwork.ReadByte();
            }
            // b0 holds the byte before the current one, and is 0 until a data byte has been read.
            int b0 = 0;
            while (b != -1)
            {
                if (b == 69) //E
                {
                    b = activeTimer.ReduceNetwork.ReadByte();
                    if (b == 73) //I
                    {
                        // 'EI' is accepted only when the following byte (peeked, not consumed)
                        // passes DiskAttribute.ReduceNetwork and the byte before 'E' either passes
                        // it too or is '>' or '~'. Otherwise the bytes count as image data and
                        // scanning continues.
                        int nextByte = activeTimer.ReduceNetwork.Peek();
                        if (DiskAttribute.ReduceNetwork(nextByte))
                        {
                            if (DiskAttribute.ReduceNetwork(b0) || b0 == 0x3E || b0 == 0x7E)
                            {
                                break;
                            }
                        }
                    }
                }
                b0 = b;
                b = activeTimer.ReduceNetwork.ReadByte();
            }
        }

        #endregion Methods
    }
}
