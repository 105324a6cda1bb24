/*
 * Holds a source path, an AssistantQueue and a PDF blend mode that starts as Normal.
 */
namespace SeldaZo
{
	internal class SelectionList
	{
		
		
		
		
		
		internal System.String SourcePath;
		
		
		
		
		
		internal AssistantQueue Value;
		
		
		
		
		
		internal MivaFen.Graphics.PdfBlendMode BlendMode;
		
		
		
		
		internal SelectionList()
		{
			BlendMode = MivaFen.Graphics.PdfBlendMode.Normal;
		}
		
		
		
		
		/// <summary>
		/// Builds a new AssistantQueue from the source's Value and copies the blend mode;
		/// SourcePath is not copied and stays null.
		/// </summary>
		internal SelectionList(SelectionList selectionList)
		{
			Value = new AssistantQueue(selectionList.Value);
			BlendMode = selectionList.BlendMode;
		}
	}
}
