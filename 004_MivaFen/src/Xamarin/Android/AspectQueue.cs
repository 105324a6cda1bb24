/*
 * Represents one run of text in a font and can trim it, measure it, break it into lines, write it
 * to a stream and split it at spaces and newlines. The text sits in idPosition, and every
 * operation reads or replaces it. Measuring and encoding are delegated to the font held in
 * activeOptions. Line breaking goes through FormStack.ProcessVector, and the encoded bytes are
 * written by DriveSet.BatchBuildOptions.
 */
using System;
namespace MivaFen.Xamarin.Android {
    using Graphics;
    using Graphics.Text;
    using System.Collections.Generic;
    using System.IO;
    
    /// <summary>
    ///A single word of text
    /// </summary>
    internal class AspectQueue : ConfigService {
        
        /// <summary>
        ///Constructor
        /// </summary>
        internal AspectQueue(string text, PdfFont font) : 
                base(text, font) {
            fontHeader = RegistryDesigner.previousReason;
        }
        
        /// <summary>
        ///Specifies the characters to remove from beginning of the word
        /// </summary>
        internal override void OpenImage(char[] trimChars) {
            // This replaces the stored text, so later width and split results see the trimmed
            // value.
            idPosition = idPosition.TrimStart(trimChars);
        }
        
        /// <summary>
        ///Specifies the characters to remove from end of the word
        /// </summary>
        internal override void CheckBookmark(char[] trimChars) {
            idPosition = idPosition.TrimEnd(trimChars);
        }
        
        /// <summary>
        ///Returns the width of the specified word
        /// </summary>
        internal override double ExtractSelection(bool trimmed) {
            // The width comes from the font measuring the whole stored text.
            return activeOptions.SplitActivator(idPosition);
        }
        
        /// <summary>
        ///Breaks text into lines
        /// </summary>
        internal override PdfTextLineCollection DisposeStub(PdfStringLayoutOptions layoutOptions) {
            if (layoutOptions == null) {
                throw new ArgumentNullException(QueueTree.EditDockingPane(81698));
            }
            if (layoutOptions.Width <= 0d) {
                throw new ArgumentOutOfRangeException(QueueTree.EditDockingPane(81757));
            }
            // Each line text returned by the splitter becomes one line whose rectangle starts at
            // the origin. Its width is the font's measurement of that line, and its height is
            // activeOptions.GenerateDevice.
            List<PdfTextLine> lines = new List<PdfTextLine>();
            List<string> lineTexts = FormStack.ProcessVector(idPosition, activeOptions, layoutOptions);
            for (int i = 0; (i < lineTexts.Count); i++) {
                PdfTextLine line = new DeviceQueue(lineTexts[i], activeOptions, new PdfVisualRectangle(0d, 0d, activeOptions.SplitActivator(lineTexts[i]), activeOptions.GenerateDevice));
                lines.Add(line);
            }
            return new PdfTextLineCollection(lines);
        }
        
        /// <summary>
        ///Draw a word on a page
        /// </summary>
        internal override bool SortCommand(Stream output, byte[] startBytes, byte[] endBytes, double wordSpacing) {
            byte[] content = null;
            // Trailing whitespace is dropped before encoding, so it adds nothing to the drawn
            // output.
            string text = idPosition.TrimEnd();
            // A positive spacing uses the spacing-aware encoder, while zero or a negative value
            // uses the plain one.
            if (wordSpacing > 0) {
                content = activeOptions.RemoveFunction(text, wordSpacing, activeOptions.CheckForm);
            }
            else {
                content = activeOptions.FreeDomain(text, activeOptions.CheckForm);
            }
            DriveSet.BatchBuildOptions(output, content);
            // The content is written to output, and the method returns false in both branches.
            return false;
        }
        
        /// <summary>
        ///Parses a word into characters
        /// </summary>
        internal override List<ConfigService> SearchImage() {
            List<ConfigService> parts = new List<ConfigService>();
            AspectQueue part;
            int start = 0;
            int length = 0;
            // Each space or newline becomes its own one-character part, and runs of other
            // characters become parts of kind previousReason. For example, "ab c" yields "ab", " "
            // of kind 0, and "c".
            for (int i = 0; (i < idPosition.Length); i++) {
                if (((idPosition[i] == ' ') 
                            || (idPosition[i] == '\n'))) {
                    if ((length > 0)) {
                        part = new AspectQueue(idPosition.Substring(start, length), activeOptions);
                        part.RegisterComponent = RegistryDesigner.previousReason;
                        parts.Add(part);
                        length = 0;
                    }
                    part = new AspectQueue(idPosition.Substring(i, 1), activeOptions);
                    part.RegisterComponent = ((RegistryDesigner)((idPosition[i] == ' ') ? 0 : 1));
                    parts.Add(part);
                }
                else {
                    if ((length == 0)) {
                        start = i;
                    }
                    length = (length + 1);
                }
            }
            // This flushes a run that reaches the end of the text, which the loop only flushes
            // when it meets a separator.
            if ((length > 0)) {
                part = new AspectQueue(idPosition.Substring(start, length), activeOptions);
                part.RegisterComponent = RegistryDesigner.previousReason;
                parts.Add(part);
            }
            return parts;
        }
    }
}
