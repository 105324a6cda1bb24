using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	/// <summary>
	/// Members are numbered 0 to 23 without gaps, and each value is set explicitly so that
	/// reordering the members does not change it.
	/// </summary>
	internal enum GroupTable
	{
		userDataAvailable = 0,
		userDataInitialized = 1,
		valuesAvailable = 2,
		colorHandle = 3,
		timerDisposed = 4,
		activePath = 5,
		rootHandler = 6,
		urlMap = 7,
		firstVersion = 8,
		syncObjectID = 9,
		wrapperSet = 10,
		variableInstance = 11,
		queryInstance = 12,
		namesCache = 13,
		optionsCount = 14,
		namesID = 15,
		activeName = 16,
		categoryLength = 17,
		outputToken = 18,
		previousVersion = 19,
		parentWrapper = 20,
		addressMap = 21,
		windowHeader = 22,
		wrapperLength = 23
	}
}
namespace SeldaZo
{
	/// <param name="gs">
	/// An object that represents a render time state of a graphics context.
	/// </param>
	internal delegate void BitmapStack(PdfRenderingGraphicsState gs);
	/// <summary>
	/// Provides a delegate, which represents a generalized manipulator for PdfCosStream objects.
	/// </summary>
	/// <param name="formXObject">
	/// A candidate PdfCosStream object to manipulate.
	/// </param>
	/// <param name="gs">
	/// An object that represents a render time state of a graphics context.
	/// </param>
	/// <param name="isType3Glyph">
	/// A Boolean value flag, indicating whether current PdfCosStream object represents Type 3 Font Glyph need to be manipulated.
	/// </param>
	internal delegate void ConnectionToken(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
	/// <param name="gs">
	/// An object that represents a render time state of a graphics context.
	/// </param>
	internal delegate void EmulatorStream(PdfRenderingGraphicsState gs);
	/// <summary>
	/// This has the same parameter list as BitmapStack, EmulatorStream and ProjectType, but the
	/// types are distinct and cannot be assigned to one another.
	/// </summary>
	internal delegate void MemoryFactory(PdfRenderingGraphicsState gs);
	/// <summary>
	/// Receives a shading object together with the render time state of a graphics context.
	/// </summary>
	internal delegate void MemoryResolver(GraphicShading sh, PdfRenderingGraphicsState gs);
	/// <summary>
	/// Unlike ProjectContext and TreeNodeInvoker, this carries no fill mode, only the path, the
	/// state and the text path flag.
	/// </summary>
	internal delegate void MenuItemHelper(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
	/// <summary>
	/// The signature matches TreeNodeInvoker, but a method group must be bound to each type
	/// separately.
	/// </summary>
	internal delegate void ProjectContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	internal delegate void ProjectType(PdfRenderingGraphicsState gs);
	/// <summary>
	/// The isStroke flag tells whether the pattern dictionary is applied for stroking rather than
	/// filling.
	/// </summary>
	internal delegate void StreamInvoker(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
	/// <summary>
	/// The members repeat the first three names and values of GroupTable, and they must stay equal
	/// if values are cast between the two.
	/// </summary>
	internal enum SymbolManager
	{
		userDataAvailable = 0,
		userDataInitialized = 1,
		valuesAvailable = 2
	}
	/// <param name="path">
	/// A candidate path object to handle.
	/// </param>
	/// <param name="gs">
	/// An object that represents a render time state of a graphics context.
	/// </param>
	/// <param name="fillMode">
	/// The flag indicates whether current path should be filled using even-odd rule of non-zero winding number one.
	/// </param>
	/// <param name="isTextPath">
	/// The flag indicates whether current path has been constructed for text rendering.
	/// </param>
	internal delegate void TreeNodeInvoker(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
