/*
 * A text line made of ServerToken items that measures its width by summing item widths and writes
 * itself by delegating to each item. Items are appended with BuildDialog. FormatPath finds the
 * last item not flagged DeleteSolution, and QuoteFunction and JoinPath stop there, so trailing
 * flagged items add no width and are not written. JoinPath can spread extra width over the flagged
 * items inside that range.
 */
using System.Collections.Generic;
namespace MivaFen.Win
{
    internal class DeviceSettings : Pdf.Graphics.Text.PdfTextLine
    {
        protected List<ServerToken> userDataCount;
        protected ServerToken previousUserData;
        protected int propStoreID;

        internal DeviceSettings()
          : base(null)
        {
            this.userDataCount = new List<ServerToken>();
            this.previousUserData = null;
            this.propStoreID = -1;
        }

        internal override double SortPath
        {
            get
            {
                // Sums every item, flagged or not, and gives zero for an empty list.
                double num = 0.0;
                int index = 0;
                while (index < this.userDataCount.Count)
                {
                    num += this.userDataCount[index].QuoteFunction();
                    ++index;
                }
                return num;
            }
        }

        internal virtual int HideEmulator => 0;

        internal virtual int FormatPath
        {
            get
            {
                // Scans back past flagged items. Returns -1 when the list is empty or every item
                // is flagged.
                int index = this.userDataCount.Count - 1;
                while (index >= 0 && this.userDataCount[index].DeleteSolution)
                    --index;
                return index;
            }
        }

        internal override double QuoteFunction
        {
            get
            {
                int handleEvent = this.FormatPath;
                while (handleEvent >= 0 && this.userDataCount[handleEvent].DeleteSolution)
                    --handleEvent;
                // Example: widths 5, 3 and 2 with only the last one flagged give 8.
                double num = 0.0;
                for (int createProject = 0; createProject <= handleEvent; ++createProject)
                    num += this.userDataCount[createProject].QuoteFunction();
                return num;
            }
        }

        internal virtual DeviceSettings GeneratePackage()
        {
            return null;
        }

        internal virtual void BuildDialog(ServerToken userDataCount)
        {
            this.userDataCount.Add(userDataCount);
        }

        internal override void JoinPath(
          System.IO.Stream userDataCount,
          byte[] previousUserData,
          byte[] propStoreID,
          double optionsPosition)
        {
            double num1 = 0.0;
            int hideEmulator = this.HideEmulator;
            int formatPath = this.FormatPath;
            // With a positive target width, the gap between the target and the included items'
            // width is split evenly among the flagged items. For example, target 100 with widths
            // 30, 10 (flagged) and 30 gives 70 and one flagged item, so that item gets 30 extra.
            if (optionsPosition > 0.0)
            {
                int num2 = 0;
                double num3 = 0.0;
                for (int index = hideEmulator; index <= formatPath; ++index)
                {
                    if (this.userDataCount[index].DisableDialog != StoreStream.previousUserData)
                    {
                        if (this.userDataCount[index].DeleteSolution)
                            ++num2;
                        num3 += this.userDataCount[index].QuoteFunction();
                    }
                }
                if (num2 > 0)
                {
                    num1 = (optionsPosition - num3) / num2;
                    // The target is zeroed once the gap is distributed, so children are not given
                    // it. If the gap is negative, num1 is negative and nothing extra is added
                    // below, yet the target is still cleared.
                    optionsPosition = 0.0;
                }
            }
            double num4 = 0.0;
            for (int index = hideEmulator; index <= formatPath; ++index)
            {
                if (this.userDataCount[index].DisableDialog != StoreStream.previousUserData)
                {
                    this.userDataCount[index].JoinPath(userDataCount, previousUserData, propStoreID, optionsPosition);
                    num4 += this.userDataCount[index].QuoteFunction();
                    if (this.userDataCount[index].DeleteSolution && num1 > 0.0)
                    {
                        NodeSettings.ViewMethod(userDataCount, num1, 0.0);
                        num4 += num1;
                    }
                }
            }
            // Passes the negated total width written, extra included, as the final offset.
            NodeSettings.ViewMethod(userDataCount, -num4, 0.0);
        }
    }
}
