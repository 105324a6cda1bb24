/*
 * Decides whether the current outline element pairs with a later element, and if so passes the
 * pair to BuilderSettings.ListDatabase. First the current element's stub is looked up in
 * PrintBookmark. Next a LineLayout scan finds the partner position, whose connection and config
 * values are then checked against the current element's. Then the partner's stub is looked up in
 * UnregisterPartition. Once the layout has moved, every rejection calls InsertDatabase with the
 * failing or partner position and ListSelection + 1 before returning false.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class AspectDesigner : StreamCollection
	{
		private ToolbarFactory addressInstance;

		internal AspectDesigner(ToolbarFactory addressInstance)
			: base(FileCollection.DetachQueue(82917))
		{
			this.addressInstance = addressInstance;
		}

        public override bool PrintDockingPane(PageCollection addressInstance)
		{
            OutlineStack outline;
            outline = addressInstance.NavigateConnection;
			int index = this.addressInstance.PrintBookmark.SortLine(outline.ShowAspect().TestStub);

			// SortLine's -1 is treated as no entry, so the element is declined before the layout
			// is touched.
			if (index == -1)
			{
				return false;
			}

            LineLayout layout = addressInstance.BuildConnection;
            layout.ListDatabase(outline.ListSelection);
            // Masking with ~14 clears bits 1, 2 and 3 of OpenStream. For example, 0x1F becomes
            // 0x11.
            layout.ProcessLine(addressInstance.OpenStream & ~14);

			// AllocateReference writes the position where its scan stopped into this one-element
			// buffer. The failure branch below reads it from there.
			int[] result = new int[1];

            if (!layout.AllocateReference(result))
			{
                outline.InsertDatabase(result[0], outline.ListSelection + 1);
				return false;
			}

			if (!outline.LoadImage[layout.ConnectActivity].EnablePartition())
			{
                outline.InsertDatabase(layout.ConnectActivity, outline.ListSelection + 1);
				return false;
			}

			int position = layout.ConnectActivity;
            int firstConnection = outline.ShowAspect().DeployConnection();
            int secondConnection = outline.LoadImage[position].DeployConnection();

            int firstConfig = outline.ShowAspect().RegisterConfig();
            int secondConfig = outline.LoadImage[position].RegisterConfig();

			bool matched = false;

			// With equal connections, a zero connection always passes, and a nonzero one needs
			// equal configs. For example, connections 3 and 3 with configs 1 and 2 fail. With
			// unequal connections, either side passes if its connection is positive and its config
			// is 0. For example, 3 and 5 with a first config of 0 pass.
			if (firstConnection == secondConnection)
			{
				if (firstConnection == 0)
				{
					matched = true;
				}
				else if (firstConfig == secondConfig)
				{
					matched = true;
				}
			}
			else
			{
				if (firstConnection > 0 && firstConfig == 0)
				{
					matched = true;
				}
				else if (secondConnection > 0 && secondConfig == 0)
				{
					matched = true;
				}
			}

			if (!matched)
			{
				outline.InsertDatabase(layout.ConnectActivity, outline.ListSelection + 1);
				return false;
			}

			int secondIndex = this.addressInstance.UnregisterPartition.SortLine(outline.LoadImage[position].TestStub);

			if (secondIndex == -1)
			{
                outline.InsertDatabase(layout.ConnectActivity, outline.ListSelection + 1);
				return false;
			}

			PageTree tree = this.addressInstance.TestSymbol[index];
			int line = tree.ListLine;
			PathLayout path = this.addressInstance.AllocatePackage(secondIndex, line);

            // Besides the bookmark tree and the path built from both indices, the length of
            // NavigateTemplate[0] and the partner position are passed on.
            return BuilderSettings.ListDatabase(addressInstance, tree, path, this.addressInstance.NavigateTemplate[0].Length, position);
		}
	}
}
