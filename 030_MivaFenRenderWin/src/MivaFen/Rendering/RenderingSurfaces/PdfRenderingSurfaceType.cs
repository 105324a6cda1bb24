using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces
{
	/// <summary>
	/// Represents rendering surface type.
	/// </summary>
	public enum PdfRenderingSurfaceType
	{
		/// <summary>
		/// Unknown surface type.
		/// </summary>
		Unknown,
		/// <summary>
		/// Big-endian 32-bit int array storing 8-bit alpha, red, green and blue color channel values in that order.
		/// </summary>
		ArgbInt,
		/// <summary>
		/// Byte array storing 8-bit alpha, red, green and blue color channel values in that order.
		/// </summary>
		ArgbByte,
		/// <summary>
		/// Big-endian 32-bit int array storing 8-bit red, green, blue and alpha color channel values in that order.
		/// </summary>
		RgbaInt,
		/// <summary>
		/// Byte array storing 8-bit red, green, blue and alpha color channel values in that order.
		/// </summary>
		RgbaByte,
		/// <summary>
		/// Byte array storing 8-bit red, green and blue color channel values in that order.
		/// </summary>
		RgbByte,
		/// <summary>
		/// Big-endian 32-bit int array storing 8-bit blue, green, red and alpha color channel values in that order.
		/// </summary>
		BgraInt,
		/// <summary>
		/// Byte array storing 8-bit blue, green, red and alpha color channel values in that order.
		/// </summary>
		BgraByte,
		/// <summary>
		/// Byte array storing 8-bit blue, green, red color channel values in that order.
		/// </summary>
		BgrByte,
		/// <summary>
		/// Byte array storing 8-bit gray value.
		/// </summary>
		Gray8,
		/// <summary>
		/// Gray scale black and white with 1 bit per pixel, rows are byte aligned.
		/// </summary>
		BlackWhite
	}
}
