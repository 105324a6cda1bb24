using Mivoza.Graphics.Wpf.Skia;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Wpf.Skia
{
	/// <summary>
	/// FileTree fills fontToken and nextNode with the transformed point, the other three with red,
	/// green and blue from 0 to 1.
	/// </summary>
	internal class TreeNodeTree
	{
		internal double fontToken;
		internal double nextNode;
		internal double currentData;
		internal double parentId;
		internal double syncObjectCache;
	}
}
