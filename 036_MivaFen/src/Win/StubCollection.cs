/*
 * Collects blocks into the inherited namesList list and places text blocks according to the
 * SaveNode of their first UncheckResource item. UncheckConnection creates a new, empty collection
 * of the same kind.
 */
using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Win
{
    internal class StubCollection : XmlFile
    {
        internal StubCollection()
        {

        }

        internal override void CloseTextFile(PdfFormattedBlock namesList)
        {
            PdfFormattedTextBlock newTextBlock = namesList as PdfFormattedTextBlock;

            if(newTextBlock != null)
            {
                if(newTextBlock.UncheckResource.Count > 0)
                {
                    // Blocks whose first item has SaveNode 0 are appended. A run of non-zero
                    // blocks is anchored at colorMap, where its first block was appended, and each
                    // later block is inserted there, so a run A, B, C is stored as C, B, A.
                    if(newTextBlock.UncheckResource[0].SaveNode == 0)
                    {
                        this.namesList.Add(newTextBlock);
                    }
                    else
                    {
                        if(currentQuery != null && currentQuery.UncheckResource[0].SaveNode != 0)
                        {
                            this.namesList.Insert(colorMap, newTextBlock);
                        }
                        else
                        {
                            this.namesList.Add(newTextBlock);
                            colorMap = this.namesList.Count - 1;
                        }
                    }

                    currentQuery = newTextBlock;
                    return;
                }
            }

            // Other blocks, and text blocks without items, are appended and leave currentQuery
            // unchanged.
            this.namesList.Add(namesList);
        }

        internal override XmlFile UncheckConnection()
        {
            return new StubCollection();
        }
    }
}
