/*
 * A PdfCosObject carrying an arbitrary object through AllocateTreeNode. ToString returns
 * ConditionToken.NavigateActivity's text for a fixed number, and ViewActivator does nothing.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

#pragma warning disable 1591

namespace MivaFen.Win
{
	internal class TemplateTree : PdfCosObject
	{
		private object dataLength;

		internal TemplateTree() {}
		
		internal TemplateTree(object dataSet)
		{
			dataLength = dataSet;
		}

		internal object AllocateTreeNode
		{
			get 
			{
				return dataLength;
			}
			set
			{
				dataLength = value;
			}
		}

		public override string ToString()
		{
			return ConditionToken.NavigateActivity(537520);
		}

		internal override void ViewActivator(ContextDictionary dataSet, long keywordsList)
		{
				
		}
	}
}
