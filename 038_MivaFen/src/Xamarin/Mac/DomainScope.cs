using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal class DomainScope : TreeNodeTree
    {
        private bool keywordsAvailable;
        private bool containerList;

        internal DomainScope(PdfCosDictionary variableID) : base(variableID)
        {

        }

        internal bool BuildControl
        {
            get { return keywordsAvailable; }
            set { keywordsAvailable = value; }
        }

        internal bool InsertLine
        {
            get { return containerList; }
            set { containerList = value; }
        }
    }
}
