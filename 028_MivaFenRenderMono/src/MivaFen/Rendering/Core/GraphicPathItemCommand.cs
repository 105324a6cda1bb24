using System;
using System.ComponentModel;
namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Defines constants for determine type of point in <see cref="GraphicPathItem">GraphicPathItem</see> data.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GraphicPathItemCommand
	{
		/// <summary>
		/// Represents stop command.
		/// </summary>
		public const Byte Stop = 0;

		/// <summary>
		/// Represents moveTo command.
		/// </summary>
		public const Byte MoveTo = 1;

		/// <summary>
		/// Represents lineTo command.
		/// </summary>
		public const Byte LineTo = 2;

		/// <summary>
		/// Represents curveTo command.
		/// </summary>
		public const Byte CCurve = 3;

		/// <summary>
		/// Represents v curve command.
		/// </summary>
		public const Byte VCurve = 4;
		
		/// <summary>
		///Represents y curve command.
		/// </summary>
		public const Byte YCurve = 5;

		/// <summary>
		/// Represents close command.
		/// </summary>
		public const Byte Close = 6;

		/// <summary>
		/// Represents end poly command.
		/// </summary>
		public const Byte EndPoly = 0xF;
	
		/// <summary>
		/// Represents mask command.
		/// </summary>
		public const Byte Mask = 0x0F;
	}
}
