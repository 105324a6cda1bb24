/*
 * Builds a line whose fragments are stored in right-to-left visual order; MethodQueue uses it for
 * non-left-to-right runs, and RebuildSolution starts each next line as a fresh DriveContext.
 * DisableComponent places each new fragment, and Text joins the list from its end back to its
 * start. The index and width properties skip fragments that have OrderProcess set at either end of
 * the list.
 */
using System.Text;
using MivaFen.Graphics.Text;


namespace MivaFen.Xamarin.Mac
{
    internal class DriveContext : ProcessLoader
    {
        public override string Text
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                for (int num = parentFilter.Count - 1; num >= 0; num--)
                {
                    StringBuilder stringBuilder2 = stringBuilder.Append(parentFilter[num].ClearMenu);
                }
                return stringBuilder.ToString();
            }
        }

        internal DriveContext()
        {
        }

        internal override ProcessLoader RebuildSolution()
        {
            return new DriveContext();
        }

        internal override bool NavigateGroup
        {
            get
            {
                if (parentFilter.Count > 0)
                {
                    return parentFilter[0].ClearBookmark == VectorInvoker.parentFilter;
                }
                return false;
            }
        }

        internal override int InsertXmlFile
        {
            get
            {
                int num = 0;
                while (num < parentFilter.Count && parentFilter[num].OrderProcess)
                {
                    num++;
                }
                return num;
            }
        }

        internal override int PrintXmlFile
        {
            get
            {
                // Returns -1 when the list is empty or every fragment has OrderProcess set, so
                // CheckVector then sums nothing.
                int num = parentFilter.Count - 1;
                while (num >= 0 && parentFilter[num].OrderProcess)
                {
                    num--;
                }
                return num;
            }
        }

        internal override double CheckVector
        {
            get
            {
                double num = 0;
                int num2 = PrintXmlFile;
                for (int i = InsertXmlFile; i <= num2; i++)
                {
                    num += parentFilter[i].RebuildSolution(false);
                }
                return num;
            }
        }

        /// <summary>
        /// Right-to-left fragments go to the front. A left-to-right fragment that follows nothing,
        /// or follows a right-to-left one, also goes to the front and sets cancelID to 1. Later
        /// consecutive left-to-right fragments are inserted at cancelID, so the run keeps forward
        /// order. Example: A (RTL), then B and C (LTR) give [A], then [B, A], then [B, C, A].
        /// </summary>
        internal override void DisableComponent(FileLoader fragment)
        {
            if (fragment.CheckDomain == PdfTextDirection.RightToLeft)
            {
                parentFilter.Insert(0, fragment);
            }
            else if (messageCount == null || messageCount.CheckDomain == PdfTextDirection.RightToLeft)
            {
                parentFilter.Insert(0, fragment);
                cancelID = 1;
            }
            else
            {
                parentFilter.Insert(cancelID, fragment);
                cancelID++;
            }
            messageCount = fragment;
        }
    }
}
