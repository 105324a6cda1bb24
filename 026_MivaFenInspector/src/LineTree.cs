/*
 * Mutable holder for an image offset (ImageLeft, ImageTop) and two subsampling steps
 * (SubsamplingDx, SubsamplingDy), exposed through plain get/set properties with no validation.
 */
namespace MivaFen.Inspector
{
    public class LineTree
    {
        private int imageLeft;
        private int imageTop;
        /// <summary>
        /// The subsampling steps start from ToggleSolution values set at construction, while both
        /// offsets start at zero.
        /// </summary>
        private int subsamplingDx = AssemblyTypePageScope.ToggleSolution(2725256);
        private int subsamplingDy = AssemblyTypePageScope.ToggleSolution(2725260);

        public LineTree() { }

        public int ImageLeft
        {
            get { return imageLeft; }
            set { imageLeft = value; }
        }

        public int ImageTop
        {
            get { return imageTop; }
            set { imageTop = value; }
        }

        public int SubsamplingDx
        {
            get { return subsamplingDx; }
            set { subsamplingDx = value; }
        }

        public int SubsamplingDy
        {
            get { return subsamplingDy; }
            set { subsamplingDy = value; }
        }
    }
}
