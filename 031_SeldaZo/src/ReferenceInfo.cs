namespace SeldaZo
{
	/// <summary>
	/// The same sentinel-headed pool as TeltanexFactory, but for LineType points. PublishStub
	/// rewinds and reuses nodes, and NavigateServer discards them.
	/// </summary>
	internal class ReferenceInfo
	{
        private LineType fontProvider, lastFontProvider;

        internal LineType HideAddin(double x, double y, int type)
        {
            LineType p = lastFontProvider.childNode;
            if (p == null)
            {
                p = new LineType(x, y, type);
                lastFontProvider.childNode = p;
            }
            else
            {
                p.firstFont = x;
                p.categoryMap = y;
                p.fontInstance = type;
            }
            lastFontProvider = lastFontProvider.childNode;
            return p;
        }

        internal void PublishStub()
        {
            // Points still held in ConditionEditor lists get overwritten after this.
            lastFontProvider = fontProvider;
        }

        internal void NavigateServer()
        {
            fontProvider = lastFontProvider = new LineType(0, 0, 0);
        }

        internal ReferenceInfo()
        {
            NavigateServer();
        }
    }
}
