/*
 * Adds no behavior to the base handler beyond holding a ToolboxTree, which is read and replaced
 * through CloneRegistry.
 */
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class MenuToken : ComponentType
	{
		protected ToolboxTree activeVersion;
		
		internal MenuToken(PdfDocumentView view) : base(view) {}
		
		internal ToolboxTree CloneRegistry
		{
			get
			{
				return activeVersion;
			}
			set
			{
				activeVersion = value;
			}
		}
	}
}
