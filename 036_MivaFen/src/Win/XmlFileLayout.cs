/*
 * Collects items in a list where each run of consecutive items with nonzero ViewVector is stored
 * in reverse arrival order, then joins their GenerateDeployment strings into Text.
 */
using System.Text;
namespace MivaFen.Win
{
	internal class XmlFileLayout : PartitionTree
	{
		internal XmlFileLayout()
		{
		}

		public override string Text
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				int num = 0;
				// Concatenates in stored list order, so reversed runs come out reversed.
				while (num < this.previousMessage.Count)
				{
					stringBuilder.Append(this.previousMessage[num].GenerateDeployment);
					num++;
				}
				return stringBuilder.ToString();
			}
		}

		internal override bool UnregisterPartition
		{
			get
			{
				// False on an empty list; otherwise only the last stored item's InsertDisk
				// decides.
				return this.previousMessage.Count > 0 && this.previousMessage[this.previousMessage.Count - 1].InsertDisk == WindowEventArgs.wrapperInitialized;
			}
		}

		internal override PartitionTree RebuildXmlFile()
		{
			return new XmlFileLayout();
		}

		/// <summary>
		/// Example: A(0), B(1), C(1) arrive; B starts a run at index 1, C is inserted there, giving
		/// A, C, B.
		/// </summary>
		internal override void RemoveContext(MenuAttribute controlStorage)
		{
			if (controlStorage.ViewVector == 0)
			{
				this.previousMessage.Add(controlStorage);
			}
			else if (this.wrapperInitialized == null || this.wrapperInitialized.ViewVector == 0)
			{
				this.previousMessage.Add(controlStorage);
				this.fontCollection = this.previousMessage.Count - 1;
			}
			else
			{
				this.previousMessage.Insert(this.fontCollection, controlStorage);
			}
			this.wrapperInitialized = controlStorage;
		}
	}
}
