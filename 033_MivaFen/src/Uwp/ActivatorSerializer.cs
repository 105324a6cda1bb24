/*
 * Declares two boolean methods, one taking an ActionStack and one a ToolboxDesigner.
 */
namespace MivaFen.Uwp
{
	internal interface ActivatorSerializer
	{
		bool CheckNode(ActionStack nameMap);

		bool JoinComponent(ToolboxDesigner nameMap);
	}
}
