/*
 * ReferenceTree for a visual page and graphics-state index, always passing
 * FormStream.previousCaption as the first base argument.
 */
using System.Windows;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	internal class StubScope : ReferenceTree
	{		
		
		internal StubScope(PdfVisualPage visualPage, int graphicsStateReferenceIndex) :
				base(FormStream.previousCaption, visualPage, graphicsStateReferenceIndex)
		{
		}	
		
	}
}
