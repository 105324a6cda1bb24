/*
 * Declares callback signatures for rendering work and small enums of consecutive values from zero.
 * The callbacks take a PdfRenderingGraphicsState with either a path, a shading, an image, a
 * pattern dictionary or a form stream, or take the state alone. No method bodies appear here, so
 * call order and shared state come from whatever code creates and invokes these delegates.
 */
namespace MivaFen.Render.Win {
    using System.Resources;
    using System.Drawing.Text;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using MivaFen.Graphics;
    using System.Drawing.Drawing2D;
    using MivaFen.Core.Cos;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

	/// <summary>
	/// AddinProvider, ContextTree and ServerAttribute have the same parameter list but are distinct
	/// delegate types, so one method group converts to each, yet an instance of one cannot be
	/// assigned to another without wrapping it.
	/// </summary>
	internal delegate void AddinProvider(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
	
	internal delegate void BookmarkEventArgs(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	
	internal delegate void ConnectionSettings(MivaFen.Rendering.Core.GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);
	
	internal delegate void ContextTree(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
	
	/// <summary>
	/// The ancestors parameter is a HashSet, so membership checks use the equality of
	/// PdfCosDictionary and a dictionary appears in it at most once.
	/// </summary>
	internal delegate void DomainLoader(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
	
	internal delegate void DomainSerializer(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
	
	/// <summary>
	/// DriveList, MemoryInfo and TreeNodeSettings reuse the leading member names and numbers of
	/// ProcessResolver, so an int cast keeps same-named members aligned, as
	/// MemoryInfo.containerHeader, 3, casts to ProcessResolver.containerHeader.
	/// </summary>
	internal enum DriveList {
		
		
		reasonSet = 0,
		
		
		wrapperSet = 1,
		
		
		queryID = 2,
	}
	
	internal enum MemoryInfo {
		
		
		reasonSet = 0,
		
		
		wrapperSet = 1,
		
		
		queryID = 2,
		
		
		containerHeader = 3,
	}
	
	internal delegate void NodeTree(MivaFen.Rendering.PdfRenderingGraphicsState gs);
	
	internal delegate void PathProvider(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);
	
	/// <summary>
	/// Members run without gaps from reasonSet, 0, to managerSet, 23, which makes 24 values.
	/// </summary>
	internal enum ProcessResolver {
		
		
		reasonSet = 0,
		
		
		wrapperSet = 1,
		
		
		queryID = 2,
		
		
		containerHeader = 3,
		
		
		valuesSet = 4,
		
		
		dataPosition = 5,
		
		
		messageMap = 6,
		
		
		colorToken = 7,
		
		
		nodeSet = 8,
		
		
		variableLength = 9,
		
		
		keywordsSet = 10,
		
		
		containerToken = 11,
		
		
		session = 12,
		
		
		versionList = 13,
		
		
		parentCaption = 14,
		
		
		rootLine = 15,
		
		
		currentCaption = 16,
		
		
		querySet = 17,
		
		
		activeVersion = 18,
		
		
		outputToken = 19,
		
		
		sessionToken = 20,
		
		
		rootName = 21,
		
		
		lastFont = 22,
		
		
		managerSet = 23,
	}
	
	internal delegate void ProjectFactory(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);
	
	internal delegate void ServerAttribute(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
	
	internal enum TreeNodeSettings {
		
		
		reasonSet = 0,
		
		
		wrapperSet = 1,
		
		
		queryID = 2,
		
		
		containerHeader = 3,
		
		
		valuesSet = 4,
	}
	
	internal delegate void VectorCollection(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
