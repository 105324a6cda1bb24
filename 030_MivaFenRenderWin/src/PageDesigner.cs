/*
 * Holds one node of a linked chain: a point stored as versionAvailable (x) and generator (y), an
 * integer tag in parentCaption, and the next node in handlerEnabled.
 */
namespace MivaFen.Render.Win
{
    #region PageDesigner

    internal class PageDesigner
    {

        #region Fields


        internal double versionAvailable;
        internal double generator;
        internal int parentCaption;
        internal PageDesigner handlerEnabled;

        #endregion

        #region Construstors

        

        internal PageDesigner(double x, double y, int command)
        {
            versionAvailable = x;
            generator = y;
            parentCaption = command;
        }

        #endregion
    }

    #endregion
}
