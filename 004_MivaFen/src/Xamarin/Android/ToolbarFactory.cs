/*
 * Splits a string into directional runs, processes each run against a Unicode TrueType font and
 * turns the results into MenuSite pieces. The constructor rewrites the text, converts it to an
 * integer array and asks LineList whether it needs layout. It then keeps two parallel lists, one
 * run description and one processed result per index. SearchImage walks both lists to build the
 * pieces, OpenImage and CheckBookmark trim single-character entries at either end while keeping
 * the lists aligned, and ExtractSelection totals the widths scaled by font size.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
    internal class ToolbarFactory : ConfigService
    {
        private List<RegistryConverter> handlerID;

        private List<ClientConverter> wrapperHandle;

        internal ToolbarFactory(string handlerID, PdfFont wrapperHandle, PdfTextDirection previousReason)
        : base(handlerID, wrapperHandle)
        {
            // The requested direction is stored first and also picks the layout flag below: 1 for
            // RightToLeft, otherwise 0.
            pathCount = previousReason;
            string text = handlerID.Replace(QueueTree.EditDockingPane(81673), QueueTree.EditDockingPane(24582));
            text = text.Replace(QueueTree.EditDockingPane(74641), "");
            text = text.Replace(QueueTree.EditDockingPane(25023), QueueTree.EditDockingPane(81678));
            List<MenuItemSettings> list = null;
            int[] processVector = DomainConverter.ReplaceVector(text);
            // When LineList reports that the integer array needs layout, it is split into runs;
            // otherwise the whole array becomes one left-to-right run.
            if (LineList.EditDockingPane(processVector))
            {
                DockingPaneLayout dockingPaneLayout = DockingPaneLayout.CopyOutline(processVector, (ToolbarSerializer)((previousReason == PdfTextDirection.RightToLeft) ? 1 : 0));
                int num = LineList.ExitTreeNode(dockingPaneLayout);
                list = LineList.ReplaceVector(dockingPaneLayout, previousReason);
            }
            else
            {
                MenuItemSettings item = new MenuItemSettings();
                item.previousReason = PdfTextDirection.LeftToRight;
                item.fontHeader = processVector;
                list = new List<MenuItemSettings>();
                list.Add(item);
            }
            // The base font must be a PdfUnicodeTrueTypeFont, and any other PdfFont type throws
            // InvalidCastException here.
            PdfUnicodeTrueTypeFont unicodeFont = (PdfUnicodeTrueTypeFont)wrapperHandle;
            this.wrapperHandle = new List<ClientConverter>();
            PaneQueue paneQueue = new PaneQueue();
            this.handlerID = DeploymentResolver.ExtractActivator(list);
            // Each run gets one result added at the same index, so handlerID[i] and
            // wrapperHandle[i] describe the same run, and the trimming methods rely on this.
            for (int i = 0; i < this.handlerID.Count; i++)
            {
                ClientConverter item2 = paneQueue.ExtractActivator(this.handlerID[i].ReplaceVector, unicodeFont, this.handlerID[i].ExitTreeNode.wrapperHandle, this.handlerID[i].ExitTreeNode.ProcessVector);
                this.wrapperHandle.Add(item2);
            }
            fontHeader = RegistryDesigner.fontHeader;
        }

        internal override List<ConfigService> SearchImage()
        {
            List<ConfigService> list = new List<ConfigService>();
            for (int i = 0; i < handlerID.Count; i++)
            {
                ClientConverter engineAdapter = wrapperHandle[i];
                List<ClientConverter> list2 = engineAdapter.RegisterComponent();
                RegistryConverter registryConverter = handlerID[i];
                string[] array = registryConverter.ProcessVector();
                // Runs of this kind have their strings reversed before matching; for example, a,
                // b, c becomes c, b, a, since j = 2 is written to index 0.
                if (registryConverter.ExitTreeNode.wrapperHandle == PartitionEventArgs.previousReason)
                {
                    string[] array2 = new string[array.Length];
                    for (int j = array.Length - 1; j >= 0; j--)
                    {
                        array2[array.Length - j - 1] = array[j];
                    }
                    array = array2;
                }
                int num = 0;
                for (int k = 0; k < list2.Count; k++)
                {
                    MenuSite menuSite;
                    // Items flagged by SortCommand take a fixed string chosen by whether their
                    // first character is a space and use no entry from the array. Every other item
                    // takes the next string, so the array must hold at least as many entries as
                    // there are unflagged items.
                    if (list2[k].SortCommand)
                    {
                        string text = (list2[k].SearchImage[0] == ' ') ? QueueTree.EditDockingPane(18305) : QueueTree.EditDockingPane(24582);
                        menuSite = new MenuSite(text, list2[k], activeOptions);
                        menuSite.RegisterComponent = (RegistryDesigner)((list2[k].SearchImage[0] == ' ') ? 0 : 1);
                    }
                    else
                    {
                        menuSite = new MenuSite(array[num], list2[k], activeOptions);
                        num++;
                    }
                    menuSite.BatchBuildPane = ((registryConverter.ExitTreeNode.wrapperHandle != PartitionEventArgs.wrapperHandle) ? PdfTextDirection.RightToLeft : PdfTextDirection.LeftToRight);
                    list.Add(menuSite);
                }
            }
            return list;
        }

        internal override void OpenImage(char[] handlerID)
        {
            // Removes leading entries from both lists while the entry holds exactly one character
            // that is not '\0', and stops at the first entry of any other length or whose only
            // character is '\0'.
            while (wrapperHandle.Count > 0)
            {
                if (wrapperHandle[0].SearchImage.Length != 1 || wrapperHandle[0].SearchImage[0] == '\0')
                {
                    break;
                }
                wrapperHandle.RemoveAt(0);
                this.handlerID.RemoveAt(0);
            }
        }

        internal override void CheckBookmark(char[] handlerID)
        {
            // Trims the same way from the end, removing the last index of both lists each time so
            // they stay aligned.
            while (wrapperHandle.Count > 0)
            {
                if (wrapperHandle[wrapperHandle.Count - 1].SearchImage.Length != 1 || wrapperHandle[wrapperHandle.Count - 1].SearchImage[0] == '\0')
                {
                    break;
                }
                wrapperHandle.RemoveAt(wrapperHandle.Count - 1);
                this.handlerID.RemoveAt(this.handlerID.Count - 1);
            }
        }

        internal override double ExtractSelection(bool handlerID)
        {
            double num = 0.0;
            PdfUnicodeTrueTypeFont pdfUnicodeTrueTypeFont = (PdfUnicodeTrueTypeFont)activeOptions;
            // Example: widths summing to 1024 with ListControl 2048 give 1024 * 1000 / 2048 = 500;
            // at Size 12 that becomes 500 * 12 / 1000 = 6, and HorizontalScaling 100 leaves it at
            // 6.
            double num2 = 1000.0 / pdfUnicodeTrueTypeFont.ListControl;
            for (int i = 0; i < wrapperHandle.Count; i++)
            {
                num += wrapperHandle[i].DisposeStub;
            }
            double num3 = num * num2 * activeOptions.Size / 1000.0;
            num3 = num3 * activeOptions.HorizontalScaling / 100.0;
            return num3;
        }
    }
}
