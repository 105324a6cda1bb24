/*
 * Collects formatted blocks into the inherited firstGenerator list in arrival order, except that
 * each run of consecutive right-to-left text blocks ends up reversed. A block's direction is read
 * from the first AddDockingPane entry.
 */
namespace MivaFen.Xamarin.Mac {
    using MivaFen.Graphics.FormattedContent;
    
    
    internal class BitmapList : ComponentAttribute {
        
        internal BitmapList() {
        }
        
        internal override void QuoteBookmark(PdfFormattedBlock firstGenerator) {
            PdfFormattedTextBlock textBlock = firstGenerator as PdfFormattedTextBlock;
            if (((textBlock != null) 
                        && (textBlock.AddDockingPane.Count > 0))) {
                if ((textBlock.AddDockingPane[0].SortToolbar == Graphics.Text.PdfTextDirection.LeftToRight)) {
                    this.firstGenerator.Add(textBlock);
                }
                else {
                    // A right-to-left block that starts a run is appended and its position is
                    // saved in nextVariable. Each later block of the same run is inserted at that
                    // saved position, so RTL A followed by RTL B yields B, A.
                    if (((this.rootMessage == null) 
                                || (this.rootMessage.AddDockingPane[0].SortToolbar == Graphics.Text.PdfTextDirection.LeftToRight))) {
                        this.firstGenerator.Add(textBlock);
                        this.nextVariable = (this.firstGenerator.Count - 1);
                    }
                    else {
                        this.firstGenerator.Insert(this.nextVariable, textBlock);
                    }
                }
                this.rootMessage = textBlock;
            }
            else {
                // Non-text blocks and text blocks with no AddDockingPane entries are appended and
                // leave rootMessage unchanged.
                this.firstGenerator.Add(firstGenerator);
            }
        }
        
        internal override ComponentAttribute DeleteOptions() {
            return new BitmapList();
        }
    }
}
