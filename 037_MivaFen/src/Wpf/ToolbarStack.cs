/*
 * Declares the internal partial ToolbarStack class, whose public constructor takes no arguments
 * and does nothing.
 */
using System.Windows;
using Microsoft.Win32;

namespace MivaFen.Wpf
{
	internal partial class ToolbarStack
	{
		public ToolbarStack()
		{
		}
	}
}
