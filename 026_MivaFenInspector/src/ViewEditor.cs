/*
 * A List of ToolboxTree entries, used as TemplateInfo's item collection and as ToolboxTree's child
 * collection.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal sealed class ViewEditor : List<ToolboxTree>
	{
		internal ViewEditor(TemplateInfo template)
		{
		}
	}
}
