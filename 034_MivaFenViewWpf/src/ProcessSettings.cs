/*
 * Carries one render request to XmlFileResolver's worker thread and back. It holds the
 * SynchronizationContext that results are posted to, the page, and the builder that receives
 * render lists. When the annotation is set, the work is limited to that annotation.
 */
using MivaFen.Annotations;
using System;
using System.Threading;

namespace MivaFen.View.Wpf;

internal class ProcessSettings
{
    private SynchronizationContext context;
    private PdfPage page;
    private PdfAnnotation annotation;
    private BuilderProvider builder;
    /// <summary>
    /// Set by the worker when page rendering throws or reports errors; otherwise it stays null.
    /// </summary>
    private Exception error;
    private bool isValid;

    internal ProcessSettings(SynchronizationContext context, PdfPage page, PdfAnnotation annotation, BuilderProvider builder)
    {
        this.context = context;
        this.page = page;
        this.annotation = annotation;
        this.builder = builder;

        isValid = true;
    }

    internal SynchronizationContext CloneXmlFile => context;

    internal PdfPage HideActivity => page;

    internal PdfAnnotation BatchBuildForm => annotation;

    internal BuilderProvider Build => builder;

    internal Exception ExitView
    {
        get => error;
        set => error = value;
    }

    internal bool SelectGroup
    {
        get => isValid;
        set => isValid = value;
    }
}
