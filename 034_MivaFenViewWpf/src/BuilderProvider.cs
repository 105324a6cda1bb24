/*
 * Collects what rendering one page produces: the page's render list, a list of annotation render
 * lists and the extracted text fragments. A flag reads true once building is finished.
 * BatchBuildForm finishes building by appending an EndPath node to the tail of the page list and
 * of every non-null annotation list.
 */
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.View.Wpf;

internal class BuilderProvider
{
    private PdfRenderList pageRenderList;
    private List<PdfRenderList> annotationRenderLists;
    private PdfTextFragmentCollection textFragments;
    private volatile bool completed;

    internal BuilderProvider(PdfRenderList pageRenderList, int annotationCount)
    {
        this.pageRenderList = pageRenderList;
        // Only capacity is reserved, two slots per annotation. The list starts empty, so entries
        // must be added before slots 2*i and 2*i+1 are read by position.
        annotationRenderLists = new List<PdfRenderList>(annotationCount * 2);
    }

    internal PdfRenderList AddDatabase { get => pageRenderList; set => pageRenderList = value; }

    internal List<PdfRenderList> ChangeGroup => annotationRenderLists;

    internal PdfTextFragmentCollection CloneXmlFile { get => textFragments; set => textFragments = value; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool HideActivity => completed;

    internal void BatchBuildForm()
    {
        completed = true;

        var node = pageRenderList.Root;
        for (; node.Next is not null; node = node.Next)
        {
        }
        node.Next = new PdfRenderNode(PdfRenderCommand.EndPath);

        for (var i = 0; i < annotationRenderLists.Count; i++)
        {
            if (annotationRenderLists[i] is not null)
            {
                node = annotationRenderLists[i].Root;
                for (; node.Next is not null; node = node.Next)
                {
                }
                node.Next = new PdfRenderNode(PdfRenderCommand.EndPath);
            }
        }
    }
}
