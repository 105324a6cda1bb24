/*
 * A PartitionScope built from a StubOptions scope; it adds no members and only passes the scope on
 * to the base constructor.
 */
using MivaFen.Core;
using MivaFen.View.Annotations;
using MivaFen.Core.Cos;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Forms;
using System.Windows;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
	internal class OutlineResolver : PartitionScope
	{
		internal OutlineResolver( StubOptions scope ) : 
				base( scope )
		{
		}
	}
}
