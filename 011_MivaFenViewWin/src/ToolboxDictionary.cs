/*
 * Describes a page's placement in view coordinates: the page, its origin (outputToken, idInstance)
 * and its size in view units (valuesEnabled wide, rootUrl high). SortCondition converts a view
 * point into page units by scaling its offset from the origin. SplitStore works out what fraction
 * of the page area lies inside a viewport rectangle and stores it in idSet.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	class ToolboxDictionary
	{
        internal ToolboxDictionary(PdfVisualPage page, int xTapPoint, int yTapPoint, int cols, int rows)
		{
            this.syncObject = page;
            this.outputToken = xTapPoint;
            this.idInstance = yTapPoint;
            this.valuesEnabled = cols;
            this.rootUrl = rows;
            firstPath = 0;
            variableCount = 0;
		}

        internal PdfPoint SortCondition(double x, double y)
        {
            PdfPoint p = new PdfPoint();
            // Example: origin x 100, width 400 and page width 612 map x = 300 to 200 / 400 * 612 =
            // 306.
            p.X = (x - this.outputToken) / valuesEnabled * syncObject.Page.Width;
            p.Y = (y - this.idInstance) / rootUrl * syncObject.Page.Height;
            return p;
        }

        /// <summary>
        /// The viewport is given by its origin and size. Example: page x 100 with width 400 and
        /// viewport x 0 with width 300 gives w = 300 - 100 = 200, so the horizontal share is 200 /
        /// 400.
        /// </summary>
        internal void SplitStore(double xTapPoint, double yTapPoint, double cols, double rows)
        {
            double w = 0;
            double h = 0;
            if (this.outputToken < xTapPoint)
            {
                w = this.outputToken + this.valuesEnabled - xTapPoint;
                if (w > cols)
                    w = cols;
            }
            else
            {
                w = this.valuesEnabled;
                if (this.outputToken - xTapPoint + w > cols)
                    w = cols - (this.outputToken - xTapPoint);
            }
            if (this.idInstance < yTapPoint)
            {
                h = this.idInstance + this.rootUrl - yTapPoint;
                if (h > rows)
                    h = rows;
            }
            else
            {
                h = this.rootUrl;
                if (this.idInstance - yTapPoint + h > rows)
                    h = rows - (this.idInstance - yTapPoint);
            }
            this.idSet = w * h / (valuesEnabled * rootUrl);
        }
        internal int outputToken;
        internal int idInstance;
        internal int valuesEnabled, rootUrl;
        internal int firstPath, variableCount;
        internal double idSet;
        /// <summary>
        /// Sort key that MemoryOptions compares.
        /// </summary>
        internal int captionID;
        internal PdfVisualPage syncObject;
        internal object valuesInitialized;
	}
}
