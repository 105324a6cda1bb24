/*
 * Holds two integers given at construction and a link to another ViewSerializer, so instances can
 * be chained through ResolveServer. The link starts null because the constructor only sets the
 * integers.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ViewSerializer
    {
        private ViewSerializer countHandler;
        private int selectDrive;
        private int resizeImageToFit;

        /// <summary>
        /// painterStack becomes EditAspect and sessionStore becomes DeleteAddin.
        /// </summary>
        internal ViewSerializer(int painterStack, int sessionStore)
        {
            this.selectDrive = painterStack;
            this.resizeImageToFit = sessionStore;
        }

        internal ViewSerializer ResolveServer
        {
            get { return countHandler; }
            set { countHandler = value; }
        }

        internal int EditAspect
        {
            get { return selectDrive; }
            set { selectDrive = value; }
        }

        internal int DeleteAddin
        {
            get { return resizeImageToFit; }
            set { resizeImageToFit = value; }
        }
    }
}
