using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class WindowTree
    {
        private XmlFileSet DisplayResult;
        private XmlFileSet curimgset;
        internal WindowTree()
        {
            ClearSymbol();
        }

        internal XmlFileSet BatchBuildTemplate(double x, double y, int resolution)
        {
            XmlFileSet imgset = this.curimgset.reasonCount;

            if (imgset == null)
            {
                imgset = new XmlFileSet(x, y, resolution);
                this.curimgset.reasonCount = imgset;
            }
            else
            {
                imgset.idInstance = x;
                imgset.variableCache = y;
                imgset.pathToken = resolution;
            }

            this.curimgset = this.curimgset.reasonCount;
            return (imgset);
        }
        internal void OpenToolbar()
        {
            curimgset = DisplayResult;
        }

        internal void ClearSymbol()
        {
            DisplayResult = curimgset = new XmlFileSet(0, 0, 0);
        }
    }
}
