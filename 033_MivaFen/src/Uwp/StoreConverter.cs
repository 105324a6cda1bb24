/*
 * Writes and measures a run of shaped glyphs taken from a ConditionManager, whose arrays give per
 * glyph a value passed to the font and writer, a code value, and a DiskEventArgs with its advance
 * and offsets. The direction comes from the manager and the run kind is fixed to
 * ActivatorTable.currentData. Measuring sums advances in font units and scales by the font size
 * over the font's CloneIcon value. Writing batches consecutive glyphs into one delimited byte
 * string with inline numeric adjustments, and breaks out any glyph with a vertical offset to write
 * it alone between relative moves. Both methods cast the font to PdfUnicodeTrueTypeFont, so the
 * run needs that font type.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class StoreConverter : DriveInfo
    {
        private ConditionManager codePage;

        internal StoreConverter(string pathToData, ConditionManager attributeData, PdfFont pdfFont): base(pathToData, pdfFont)
        {
            codePage = attributeData;
            // Left to right only when the manager reports ActivatorStream.lastData; any other
            // value gives right to left.
            SortImage = attributeData.RegisterView == ActivatorStream.lastData ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
            UnregisterStub = ActivatorTable.currentData;
        }

        internal ConditionManager BatchBuildDrive => codePage;
	    
        /// <summary>
        /// Returns total advance scaled to text space; for example advances totalling 2048 with
        /// CloneIcon 2048 and size 12 give 2048 * (1000/2048) * 12 / 1000 = 12.
        /// </summary>
        internal override double ClearStub(bool spaceAndTrimAtTheEnd)
        {            
            var advanceWidth = 0.0;
            var advanceWidthRtl = 0.0;
            var unicodeTTF = (PdfUnicodeTrueTypeFont)base.rawDataEditor;
            var n = 1000.0 / unicodeTTF.CloneIcon;

            for (var i = 0; i < codePage.RemoveProject.Length; i++)
            {
                advanceWidth += codePage.ClearStub[i].Allocate;                

                // Glyphs with zero x advance add no x offset to the right-to-left total.
                if (codePage.ClearStub[i].Allocate == 0)
                    continue;

                advanceWidthRtl += codePage.ClearStub[i].ClearStub;

            }

            // Unless the flag is set, the summed x offsets of advancing glyphs are taken off the
            // total.
            if (!spaceAndTrimAtTheEnd)
                advanceWidth -= advanceWidthRtl;

            return advanceWidth * n * rawDataEditor.Size / 1000.0;
        }

        /// <summary>
        /// The caller's tempBuffer must hold a whole batch plus its delimiters and numbers, since
        /// writes into it are not bounds-checked; temp2 is scratch for number formatting.
        /// </summary>
        internal override bool SelectLine(Stream outputStream, byte[] tempBuffer, byte[] temp2, double lineWidth)
        {
            var unicodeTTF = (PdfUnicodeTrueTypeFont)base.rawDataEditor;            
            var n = 1000.0 / unicodeTTF.CloneIcon;
            var advanceWidthLtr = 0.0;
            var advanceHeight = 0.0;
            // n here converts font units straight to text space, size / CloneIcon, which is the
            // factor every move below uses.
            n = rawDataEditor.Size / unicodeTTF.CloneIcon;
            
            /////////////////////////////////////////////////////////////////////////////////////
            // PRE
            /////////////////////////////////////////////////////////////////////////////////////
            var numBytes = 0;

            /////////////////////////////////////////////////////////////////////////////////////
            // CHARS
            /////////////////////////////////////////////////////////////////////////////////////
            if (codePage.BatchBuildDrive)
            {
                // When the manager's flag is set, the output is wrapped in a /Span marked section
                // whose ActualText is the run's source string; it is closed after the final flush.
                var sdic = new PdfCosDictionary();
                sdic[PdfNames.ActualText] = new PdfCosString(inputContext);
                SolutionCollection.ShowAssistant(outputStream, "/Span", sdic);
            }

            for (var i = 0; i < codePage.RemoveProject.Length; i++)
            {
                var code = codePage.Allocate[i];

                // Thirteen listed code values are neither registered with the font nor written,
                // and they add no advance.
                if (code == 8204 || code == 8205 || code == 8206
                    || code == 8207 || code == 8234 || code == 8235
                    || code == 8236 || code == 8237 || code == 8238
                    || code == 8294 || code == 8295 || code == 8296
                    || code == 8297)
                    continue;

                // Records the glyph and its code value with the font before the glyph is written.
                unicodeTTF.IncreaseAssistant(codePage.RemoveProject[i], new[] { code });


                // A glyph with a nonzero y offset cannot sit in a batched string, so it is written
                // on its own.
                if (codePage.ClearStub[i].SelectBitmap != 0) // glyph move
                {
                    /////////////////////////////////////////////////////////////////////////////////////
                    // FLUSH NEW BATCH
                    /////////////////////////////////////////////////////////////////////////////////////
                    if (numBytes > 0)
                    {
                        // Closes the pending batch and moves by its accumulated advance so the
                        // offset glyph starts at the right place.
                        tempBuffer[numBytes++] = (byte)'>';
                        SolutionCollection.EnableProject(outputStream, tempBuffer, numBytes);
                        SolutionCollection.JoinResource(outputStream, advanceWidthLtr * n, advanceHeight * n);
                        numBytes = 0;
                        advanceWidthLtr = 0.0;
                    }

                    // Moves by the glyph's x and y offset, writes the six-byte delimited glyph,
                    // then moves back by the same offset.
                    SolutionCollection.JoinResource(outputStream, codePage.ClearStub[i].ClearStub * n, codePage.ClearStub[i].SelectBitmap * n);

                    tempBuffer[0] = (byte)'<';
                    tempBuffer[5] = (byte)'>';
                    // Fills the four bytes between the delimiters at positions 1 to 4.
                    WindowTree.UnregisterClient(codePage.RemoveProject[i], tempBuffer, 1);

                    SolutionCollection.EnableProject(outputStream, tempBuffer, 6);


                    SolutionCollection.JoinResource(outputStream, -codePage.ClearStub[i].ClearStub * n, -codePage.ClearStub[i].SelectBitmap * n);

                    // After the reverse move, a positive advance is applied as a separate move
                    // together with the y advance.
                    if (codePage.ClearStub[i].Allocate > 0)
                        SolutionCollection.JoinResource(outputStream, codePage.ClearStub[i].Allocate * n, codePage.ClearStub[i].RemoveProject * n);
                }
                else
                {
                    /////////////////////////////////////////////////////////////////////////////////////
                    // INIT BATCH
                    /////////////////////////////////////////////////////////////////////////////////////
                    if (numBytes == 0)
                    {
                        // Starts a new batch with the opening delimiter.
                        tempBuffer[numBytes++] = (byte)'<';
                    }

                    // The x offset in thousandths of the CloneIcon unit, rounded by adding 0.5
                    // before truncation; for example offset 50 with CloneIcon 1000 gives 50.
                    var intValue = (int)(codePage.ClearStub[i].ClearStub * 1000.0 / unicodeTTF.CloneIcon + 0.5);

                    /////////////////////////////////////////////////////////////////////////////////////
                    // TRAN
                    /////////////////////////////////////////////////////////////////////////////////////
                    if (codePage.ClearStub[i].ClearStub != 0)
                    {
                        // A nonzero x offset closes the string, writes -intValue as an adjustment
                        // and reopens it before the glyph.
                        tempBuffer[numBytes++] = (byte)'>';
                        numBytes = WindowTree.ExtractResource(-intValue, tempBuffer, numBytes, temp2);
                        tempBuffer[numBytes++] = (byte)'<';
                    }

                    /////////////////////////////////////////////////////////////////////////////////////
                    // CHAR
                    /////////////////////////////////////////////////////////////////////////////////////
                    WindowTree.UnregisterClient(codePage.RemoveProject[i], tempBuffer, numBytes);
                    // The glyph occupies four bytes of the batch.
                    numBytes += 4;

                    // After the glyph, an adjustment is written when there was an offset or when
                    // the x advance differs from the DiskEventArgs ExtractResource value.
                    if (intValue != 0 || codePage.ClearStub[i].Allocate != codePage.ClearStub[i].ExtractResource)
                    {
                        var intValue2 = (int)((codePage.ClearStub[i].Allocate - codePage.ClearStub[i].ExtractResource) * 1000.0 / unicodeTTF.CloneIcon + 0.5);
                        tempBuffer[numBytes++] = (byte)'>';
                        // Writes -intValue2 + intValue, which undoes the earlier offset and
                        // applies the advance difference; for example offset 50, advance 600 and
                        // ExtractResource 500 at CloneIcon 1000 give -100 + 50 = -50.
                        numBytes = WindowTree.ExtractResource(-intValue2 + intValue, tempBuffer, numBytes, temp2);
                        tempBuffer[numBytes++] = (byte)'<';
                    }

                    // Batched advances are summed so the pen moves past the whole batch once it is
                    // flushed.
                    advanceWidthLtr += codePage.ClearStub[i].Allocate;
                }
            }

            /////////////////////////////////////////////////////////////////////////////////////
            // FLUSH
            /////////////////////////////////////////////////////////////////////////////////////
            if (numBytes > 0)
            {
                // Final flush: closes and writes the last batch, ends the /Span if one was opened,
                // then moves by the batch's advance.
                tempBuffer[numBytes++] = (byte)'>';
                SolutionCollection.EnableProject(outputStream, tempBuffer, numBytes);
                if (codePage.BatchBuildDrive)
                    SolutionCollection.CleanContext(outputStream);
                SolutionCollection.JoinResource(outputStream, advanceWidthLtr * n, advanceHeight * n);
            }
            else
            {
                if (codePage.BatchBuildDrive)
                    SolutionCollection.CleanContext(outputStream);
            }

            // Always returns true, where the plain text runs return false.
            return true;
        }
    }

}
