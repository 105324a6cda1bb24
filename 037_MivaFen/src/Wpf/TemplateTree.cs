/*
 * Holds an integer and an ImageSite reference behind the FindCondition and SaveQueue properties,
 * with no logic of its own.
 */
namespace MivaFen.Wpf
{
    internal class TemplateTree
    {
        int queryToken;
        ImageSite dataInitialized;

		public TemplateTree()
        {

        }

        internal int FindCondition { get { return queryToken; } set { queryToken = value; } }
        internal ImageSite SaveQueue { get { return dataInitialized; } set { dataInitialized = value; } }
    }
}
