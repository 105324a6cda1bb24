/*
 * Bundles a string, a ToolbarManager and a PdfBlendMode that starts as Normal; the copy
 * constructor builds a new ToolbarManager from the source's and takes its blend mode.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using MivaFen.Graphics;

    internal class MenuQueue
    {
        internal String variableID;
        internal ToolbarManager categoryHeader;
        internal PdfBlendMode urlID;

        internal MenuQueue()
        {
            this.urlID = PdfBlendMode.Normal;
        }

        internal MenuQueue(MenuQueue variableID)
        {
            this.categoryHeader = new ToolbarManager(variableID.categoryHeader);
            this.urlID = variableID.urlID;
        }
    }
}
