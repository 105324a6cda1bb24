using System;

namespace MivaFen.Core;


/// <summary>
/// Optimizes PDF document resources.
/// </summary>
/// <remarks>
/// Replaces different object references with single reference for all uniques resources.
/// </remarks>
public class PdfResourceOptimizer
{
    /// <summary>
    /// Only one of document and file is set, depending on which constructor was called; each merge
    /// method picks the matching target.
    /// </summary>
    private PdfFixedDocument document;

    private PdfFileEx file;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfResourceOptimizer"/> class.
    /// </summary>
    /// <param name="document">Document that needs optimization.</param>
    public PdfResourceOptimizer(PdfFixedDocument document)
    {
        if (document == null)
        {
            throw new ArgumentNullException(Mono.ClientSettings.CloneDirectory(486706));
        }

        this.document = document;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfResourceOptimizer"/> class.
    /// </summary>
    /// <param name="file">File that needs optimization.</param>
    public PdfResourceOptimizer(PdfFileEx file)
    {
        if (file == null)
        {
            throw new ArgumentNullException(Mono.ClientSettings.CloneDirectory(486723));
        }

        this.file = file;
    }

    /// <summary>
    /// Replaces all references to duplicate fonts with single instance reference for every unique font resource in the document.
    /// </summary>
    public void MergeFonts()
    {
        if (document != null)
        {
            Mono.PageOptions.BatchBuildTeltanex(document);
        }
        else
        {
            Mono.PageOptions.BatchBuildTeltanex(file.CloneReference);
        }
    }

    /// <summary>
    /// Replaces all references to duplicate image with single instance reference for every unique image in the document.
    /// </summary>
    public void MergeImages()
    {
        if (document != null)
        {
            Mono.DatabaseStack.BatchBuildTeltanex(document);
        }
        else
        {
            Mono.DatabaseStack.BatchBuildTeltanex(file.CloneReference);
        }
    }

    /// <summary>
    /// Replaces all references to duplicate colorspaces with single instance reference for every unique colorspaces.
    /// </summary>
    public void MergeColorspaces()
    {
        if (document != null)
        {
            Mono.ToolboxSerializer.BatchBuildTeltanex(document);
        }
        else
        {
            Mono.ToolboxSerializer.BatchBuildTeltanex(file.CloneReference);
        }
    }

    /// <summary>
    /// Replaces all references to duplicate graphic state dictionaries with single instance reference for every unique graphic state dictionaries in the document.
    /// </summary>
    public void MergeGraphicsStates()
    {
        if (document != null)
        {
            Mono.TeltanexConverter.BatchBuildTeltanex(document);
        }
        else
        {
            Mono.TeltanexConverter.BatchBuildTeltanex(file.CloneReference);
        }
    }
}
