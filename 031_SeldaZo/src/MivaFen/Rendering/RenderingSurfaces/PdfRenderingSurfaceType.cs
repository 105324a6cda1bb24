namespace MivaFen.Rendering.RenderingSurfaces
{

	/// <summary>
	/// Rendering surface pixel format.
	/// </summary>
	public enum PdfRenderingSurfaceType
	{
		/// <summary>
		/// Unknown rendering surface.
		/// </summary>
		Unknown,

		/// <summary>
		/// 32bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 0x[AARRGGBB][AARRGGBB].
		/// </summary>
		ArgbInt,

		/// <summary>
		/// 32bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 byte[opacity][AA][RR][GG][BB].
		/// </summary>
		ArgbByte,

		/// <summary>
		/// 32bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 0x[BBGGRRAA][BBGGRRAA].
		/// </summary>
		RgbaInt,

		/// <summary>
		/// 32bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 byte[opacity][BB][GG][RR][AA].
		/// </summary>
		RgbaByte,

		/// <summary>
		/// 24bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 byte[opacity][B][G][R][ ].
		/// </summary>
		RgbByte,

		/// <summary>
		/// 32bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 0x[AARRGGBB][AARRGGBB].
		/// </summary>
		BgraInt,

		/// <summary>
		/// 32bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 byte[opacity][AA][RR][GG][BB].
		/// </summary>
		BgraByte,

		/// <summary>
		/// 24bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 byte[opacity][R][G][B][ ].
		/// </summary>
		BgrByte,

		/// <summary>
		/// 8bpp pixel format. Pixel value maximum bit depth: 8, Component span interval: 0 byte[opacity][G][ ][ ][ ].
		/// </summary>
		Gray8,

		/// <summary>
		/// 8bpp pixel format. Pixel value bit depth: 1, Component span interval: 0 byte[opacity][BW][BW][BW][BW][BW][BW][BW][BW].
		/// </summary>
		BlackWhite
	}
}
