/*
 * Collection of paragraphs with two shortcut Add overloads. Each builds a PdfFormattedParagraph
 * from a string or from blocks, appends it and returns it for further setup. The constructor is
 * internal, so instances are created inside the library.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Mono;


namespace MivaFen.Graphics.FormattedContent;

public class PdfFormattedParagraphCollection : Collection<PdfFormattedParagraph>
{
    internal PdfFormattedParagraphCollection()
    {
    }

    /// <summary>
    /// Unlike the paragraph's string constructor, a null string is rejected here.
    /// </summary>
    public PdfFormattedParagraph Add(string? content)
    {
        if (content == null)
        {
            throw new ArgumentNullException(ClientSettings.CloneDirectory(89731));
        }
        PdfFormattedParagraph pdfFormattedParagraph = new PdfFormattedParagraph(content);
        Add(pdfFormattedParagraph);
        return pdfFormattedParagraph;
    }

    public PdfFormattedParagraph Add(params PdfFormattedBlock?[]? blocks)
    {
        if (blocks == null)
        {
            throw new ArgumentNullException(ClientSettings.CloneDirectory(89718));
        }
        PdfFormattedParagraph pdfFormattedParagraph = new PdfFormattedParagraph(blocks);
        Add(pdfFormattedParagraph);
        return pdfFormattedParagraph;
    }
}
