/*
 * Builds a block list in which text is laid out from the front. QuoteBookmark places each incoming
 * text block at or near the start, EditDomain removes empty leading text blocks, and ToggleNode
 * produces a separate reversed copy. In both QuoteBookmark and ToggleNode, left-to-right runs keep
 * their internal order while right-to-left blocks come out reversed. The last text block seen,
 * held in rootMessage or previous, tells where a left-to-right run starts.
 */
namespace MivaFen.Xamarin.Mac {
    using MivaFen.Graphics.FormattedContent;
    
    
    internal class ActivitySettings : ComponentAttribute {
        
        internal ActivitySettings() {
        }
        
        internal override void QuoteBookmark(PdfFormattedBlock firstGenerator) {
            PdfFormattedTextBlock textBlock = firstGenerator as PdfFormattedTextBlock;
            if (((textBlock != null) 
                        && (textBlock.AddDockingPane.Count > 0))) {
                if ((textBlock.AddDockingPane[0].SortToolbar == Graphics.Text.PdfTextDirection.RightToLeft)) {
                    this.firstGenerator.Insert(0, textBlock);
                }
                else {
                    // Example with RTL A, RTL B, LTR C, LTR D: A and B each go to index 0, giving
                    // B, A. C starts a left-to-right run at index 0 and sets nextVariable to 1. D
                    // goes to index 1 and nextVariable becomes 2, giving C, D, B, A.
                    if (((this.rootMessage == null) 
                                || (this.rootMessage.AddDockingPane[0].SortToolbar == Graphics.Text.PdfTextDirection.RightToLeft))) {
                        this.firstGenerator.Insert(0, textBlock);
                        this.nextVariable = 1;
                    }
                    else {
                        this.firstGenerator.Insert(this.nextVariable, textBlock);
                        this.nextVariable = (this.nextVariable + 1);
                    }
                }
                this.rootMessage = textBlock;
            }
            else {
                // Non-text blocks are appended at the end and do not reset the run.
                this.firstGenerator.Add(firstGenerator);
            }
        }
        
        internal override void EditDomain() {
            PdfFormattedTextBlock textBlock;
            // Scanning stops at the first text block whose Text is non-empty after ListVector.
            // Empty ones are removed except at index 0, and non-text blocks are passed over.
            int index = 0;
            for (
            ; (index < this.firstGenerator.Count); 
            ) {
                textBlock = this.firstGenerator[index] as PdfFormattedTextBlock;
                if ((textBlock != null)) {
                    textBlock.ListVector(new char[] {
                                ' ', 
                                '\r', 
                                '\n', 
                                '\t'});
                    if ((textBlock.Text == "")) {
                        if ((index > 0)) {
                            this.firstGenerator.RemoveAt(index);
                        }
                    }
                    else {
                        break;
                    }
                }
                index = (index + 1);
            }
        }
        
        internal override ComponentAttribute DeleteOptions() {
            return new ActivitySettings();
        }
        
        internal override PdfFormattedBlockCollection ToggleNode() {
            // The result is a new collection, and firstGenerator is left unchanged.
            PdfFormattedBlockCollection result = new PdfFormattedBlockCollection();
            PdfFormattedTextBlock previous = null;
            int insertIndex = 0;
            for (int i = (this.firstGenerator.Count - 1); (i >= 0); i--) {
                PdfFormattedTextBlock textBlock = this.firstGenerator[i] as PdfFormattedTextBlock;
                if ((textBlock != null)) {
                    if ((textBlock.AddDockingPane[0].SortToolbar == Graphics.Text.PdfTextDirection.RightToLeft)) {
                        result.Add(textBlock);
                    }
                    else {
                        // Walking backwards, a left-to-right block whose predecessor in the walk
                        // was also left-to-right goes in at insertIndex, ahead of the run's later
                        // blocks. X, Y (both LTR) followed by Z (RTL) therefore gives Z, X, Y.
                        if (((previous == null) 
                                    || (previous.AddDockingPane[0].SortToolbar == Graphics.Text.PdfTextDirection.RightToLeft))) {
                            result.Add(textBlock);
                            insertIndex = (result.Count - 1);
                        }
                        else {
                            result.Insert(insertIndex, textBlock);
                        }
                    }
                    previous = textBlock;
                }
                else {
                    result.Add(this.firstGenerator[i]);
                }
            }
            return result;
        }
    }
}
