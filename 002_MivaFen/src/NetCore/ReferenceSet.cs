using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.NetCore
{
	internal class ReferenceSet
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceSet"/> class.
		/// </summary>
		internal ReferenceSet()
		{
		}

		internal TiffTag CloseNode
		{
			get;
			set;
		}

		internal DockingPaneEventArgs InsertPath
		{
			get;
			set;
		}

		internal uint ShowFile
		{
			get;
			set;
		}

		internal double ClearConnection
		{
			get;
			set;
		}

		internal int ViewAddin
		{
			get;
			set;
		}
	}
}
