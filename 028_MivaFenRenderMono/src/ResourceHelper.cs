/*
 * Declares internal callback signatures that take a PdfRenderingGraphicsState, paired with a path,
 * image, form stream, pattern dictionary or shading, plus two internal enums. ConfigHelper holds
 * values 0 to 2, and PaneDictionary repeats those three names and values and continues up to 23.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// This signature (path, state, fill mode, text-path flag) is repeated in SelectionEventArgs
    /// and FileTable, but C# treats them as distinct delegate types. An instance of one does not
    /// convert implicitly to another, though the same method group can be assigned to any of them.
    /// </summary>
    internal delegate void PartitionTree(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
    internal delegate void SelectionEventArgs(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
    /// <summary>
    /// ResourceService and ClientDictionary share this single-argument signature and are likewise
    /// not interchangeable as delegate instances.
    /// </summary>
    internal delegate void LineToken(PdfRenderingGraphicsState gs);
    /// <summary>
    /// The path-based form without a fill mode argument, keeping only the text-path flag.
    /// </summary>
    internal delegate void DockingPaneToken(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
    /// <summary>
    /// Pairs a GraphicImage with the graphics state in effect.
    /// </summary>
    internal delegate void FileInfo(GraphicImage img, PdfRenderingGraphicsState gs);
    internal delegate void FileTable(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
    /// <summary>
    /// HashSet is a reference type, so any dictionaries a handler adds to ancestors are visible to
    /// the caller after the call returns.
    /// </summary>
    internal delegate void FileHelper(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);
    /// <summary>
    /// Takes the same kind of ancestors set as FileHelper, with isStroke in place of the Type 3
    /// glyph flag.
    /// </summary>
    internal delegate void ConfigStream(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
    internal delegate void ResourceService(PdfRenderingGraphicsState gs);
    /// <summary>
    /// Pairs a GraphicShading with the graphics state in effect.
    /// </summary>
    internal delegate void OptionsService(GraphicShading sh, PdfRenderingGraphicsState gs);
    internal delegate void ClientDictionary(PdfRenderingGraphicsState gs);

    /// <summary>
    /// ConfigHelper
    /// </summary>
    internal enum ConfigHelper
    {
        ///<summary>rootPath</summary>
        rootPath = 0,
        ///<summary>captionCollection</summary>
        captionCollection = 1,
        ///<summary>addressHeader</summary>
        addressHeader = 2,
    }
    /// <summary>
    /// PaneDictionary
    /// </summary>
    internal enum PaneDictionary
    {
        ///<summary>rootPath</summary>
        rootPath = 0,
        ///<summary>captionCollection</summary>
        captionCollection = 1,
        ///<summary>addressHeader</summary>
        addressHeader = 2,
        ///<summary>lockHandle</summary>
        lockHandle = 3,
        ///<summary>nextWrapper</summary>
        nextWrapper = 4,
        ///<summary>queryHandle</summary>
        queryHandle = 5,
        ///<summary>messageMap</summary>
        messageMap = 6,
        ///<summary>lineInitialized</summary>
        lineInitialized = 7,
        ///<summary>currentName</summary>
        currentName = 8,
        ///<summary>addressInstance</summary>
        addressInstance = 9,
        ///<summary>nodeID</summary>
        nodeID = 10,
        ///<summary>lockAvailable</summary>
        lockAvailable = 11,
        ///<summary>filterAvailable</summary>
        filterAvailable = 12,
        ///<summary>timerCount</summary>
        timerCount = 13,
        ///<summary>colorSet</summary>
        colorSet = 14,
        ///<summary>generatorDisposed</summary>
        generatorDisposed = 15,
        ///<summary>keywordsToken</summary>
        keywordsToken = 16,
        ///<summary>queryList</summary>
        queryList = 17,
        ///<summary>urlInitialized</summary>
        urlInitialized = 18,
        ///<summary>rootHandler</summary>
        rootHandler = 19,
        ///<summary>sessionLength</summary>
        sessionLength = 20,
        ///<summary>nextLock</summary>
        nextLock = 21,
        ///<summary>timerHandle</summary>
        timerHandle = 22,
        ///<summary>outputHandle</summary>
        outputHandle = 23,
    }
}
