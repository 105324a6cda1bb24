/*
 * Wraps a render command with a shared countdown that starts at the count given to the constructor
 * and can be reset through InsertPackage. Each caller of ConnectActivity uses up one count, and
 * the caller that brings it to zero hands the command back to the project.
 */
#region Using directives

using System;
using System.Resources;
using System.Threading;

using MivaFen.Rendering.Core;
#endregion

namespace MivaFen.Render.Mono
{
	class ComponentAttribute : PdfRenderNode
	{
		// notified when the checkout count reaches zero.
		Project project;
		Int32 checkoutCount;

		#region ComponentAttribute(PdfRenderCommand command, Project project, Int32 checkoutCount)
		internal ComponentAttribute(PdfRenderCommand command, Project project, Int32 checkoutCount) : base(command)
		{
			this.project = project;
			this.checkoutCount = checkoutCount;
		}
		#endregion

		#region Int32 InsertPackage
		internal Int32 InsertPackage
		{
			get
			{
				return checkoutCount;
			}
			set
			{
				checkoutCount = value;
			}
		}
		#endregion

		#region void ConnectActivity()
		internal void ConnectActivity()
		{
			// Interlocked makes the decrement atomic, so only the decrement that reaches zero
			// notifies the project, even when several threads race.
			if (Interlocked.Decrement(ref checkoutCount) == 0)
			{
				project.ConnectActivity(this);
			}
		}
		#endregion
	}
}
