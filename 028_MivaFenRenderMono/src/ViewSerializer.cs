/*
 * Holds a mutable pair of doubles, x and y, exposed through InsertPackage and ConnectActivity; the
 * parameterless constructor leaves both at zero.
 */
using System;

namespace MivaFen.Render.Mono
{
	class ViewSerializer
	{
		Double x;
		Double y;
		internal ViewSerializer() { }
		
		#region ViewSerializer(Double x, Double y)
		internal ViewSerializer(Double x, Double y)
		{
			this.x = x;
			this.y = y;
		}
		#endregion

		#region Double InsertPackage
		internal Double InsertPackage
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}
		#endregion

		#region Double ConnectActivity
		internal Double ConnectActivity
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}
		#endregion
	}
}
