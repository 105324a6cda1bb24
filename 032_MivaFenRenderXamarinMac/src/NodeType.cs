/*
 * Holds two mutable doubles, exposed as UpdateSelection and IncreaseDevice; the parameterless
 * constructor leaves both at zero.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class NodeType
	{
		private Double value;
		private Double ascender;
		
		internal NodeType() {}
		
		internal NodeType(Double value, Double ascender)
		{
			this.value = value;
			this.ascender = ascender;
		}
		
		internal Double UpdateSelection
		{
			get { return value; }
			set { this.value = value; }
		}
		
		internal Double IncreaseDevice
		{
			get { return ascender; }
			set { ascender = value; }
		}
	}
}
