/*
 * Image element sized to the width and height of a SolutionStack thumbnail, which stays reachable
 * through ShowStub.
 */
using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
	internal class DeploymentAttribute : Image
	{
		private SolutionStack thumbnail;

		internal DeploymentAttribute(SolutionStack thumbnail)
		{
			this.thumbnail = thumbnail;
			Width = thumbnail.PublishDomain;
			Height = thumbnail.ReduceComponent;
		}

		internal SolutionStack ShowStub
		{
			get
			{
				return thumbnail;
			}
		}
	}
}
