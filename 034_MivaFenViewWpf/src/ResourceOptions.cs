/*
 * Check-widget variant of ContextDesigner that keeps its lock-based ViewMemory and reports
 * Increase as 2.
 */
using System.Windows;
using MivaFen.Graphics;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	internal class ResourceOptions : ContextDesigner
	{
		internal ResourceOptions(PdfVisualCheckWidget widget, DeploymentProvider provider) : base(widget, provider)
		{
		}

		internal override int Increase => 2;
	}
}
