/*
 * Bundles an integer, an AssistantResolver reference and a flag as plain settable properties with
 * no logic of its own; a new instance starts at 0, null and false.
 */
namespace MivaFen.Win
{
	internal class TeltanexStack
	{
        private int versionAvailable;
        private AssistantResolver generator;
        private bool parentCaption;
        

        internal int IncreaseXmlFile
        {
            get
            {
                return this.versionAvailable;
            }
            set
            {
                this.versionAvailable = value;
            }
        }


		internal AssistantResolver NavigateSelection
		{
			get
			{
				return this.generator;
			}
			set
			{
				this.generator = value;
			}
		}


		internal bool GenerateTreeNode
		{
			get
			{
				return this.parentCaption;
			}
			set
			{
				this.parentCaption = value;
			}
		}
	}
}
