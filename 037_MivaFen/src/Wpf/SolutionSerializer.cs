/*
 * Holds an int value, a ViewDesigner and a flag. DeploymentCollection builds these items and keeps
 * them on its stack.
 */
namespace MivaFen.Wpf
{
    internal class SolutionSerializer
    {
        private int mValue;
        private ViewDesigner mDesigner;
        private bool mFlag;

        public SolutionSerializer() { }

        internal int PublishStub
        {
            get { return mValue; }
            set { mValue = value; }
        }

        internal ViewDesigner NavigateServer
        {
            get { return mDesigner; }
            set { mDesigner = value; }
        }

        internal bool CheckProcess
        {
            get { return mFlag; }
            set { mFlag = value; }
        }
    }
}
