/*
 * Declares an internal enumeration of builder kinds.
 */
using Foundation;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using CoreGraphics;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.Mac {
	/// <summary>
	/// The members have no explicit values, so they number from 0 to 23 in declaration order;
	/// inserting or reordering a member shifts every later value, which matters wherever a value is
	/// stored or compared as a number.
	/// </summary>
	internal enum BuilderType {
		baseBuider,
		baseClipAinBuilder,
		baseClipBinBuilder,
		baseClipCinBuilder,
		baseClipAinaaBuilder,
		baseBufferedClipR,
		normalFunctionLerp,
		normalFunctionCopyConditional,
		normalFunctionLerpBuffered,
		normalFunctionLerpBufferedConditional,
		standard_CanvasLerpBuffered,
		standard_CanvasLerpBufferedClipAin,
		standardR_Canvas_Array,
		baseXCanvas_Array,
		xbaseR_Canvas_ArrayClip,
		noChangeClass,
		xDocument_Span,
		documentBuffer_Xmaster,
		xNoChange_IR_ClipR,
		extensionOld_R_CC_Clip,
		namePosition,
		namePositionClip,
		namePositionBuffered,
		namePositionBufferedClip,
	}
}
