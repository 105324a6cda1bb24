/*
 * Maps a horizontal span of device pixels through a matrix into 8.8-bit fixed-point image
 * coordinates. Two ServerAttribute values, one for x and one for y, are each built from a start
 * value, an end value and the span length. DisconnectFile or DisposeMethod must be called before
 * UncheckNode reads the current position. SelectTreeNode then advances both coordinates one step.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class MenuTree
    {
        private const int FractionBits = 8;
        private const int FixedOne = 256;
        private PdfMatrix matrix;
        private ServerAttribute horizontal;
        private ServerAttribute vertical;

        internal MenuTree(PdfMatrix AApplyingMatrix)
        {
            matrix = AApplyingMatrix;
        }

        private MenuTree(PdfMatrix AApplyingMatrix, double ANewI, double ANewJ, int ANewLength)
            : this(AApplyingMatrix)
        {
            DisconnectFile(ANewI, ANewJ, ANewLength);
        }

        internal PdfMatrix ListPage
        {
            get
            {
                return matrix;
            }
        }

        /// <summary>
        /// Transforms the span's start point and the point ANewLength units to its right on the
        /// same row. Each result is scaled by 256 and rounded, so X = 1.5 becomes 384.
        /// </summary>
        internal void DisconnectFile(double ACos, double ASin, int ANewLength)
        {
            double X = ACos;
            double Y = ASin;
            matrix.TransformPoint(ref X, ref Y);
            int startX = (int)(X * 256 + 0.5);
            int startY = (int)(Y * 256 + 0.5);

            X = ACos + ANewLength;
            Y = ASin;
            matrix.TransformPoint(ref X, ref Y);
            int endX = (int)(X * 256 + 0.5);
            int endY = (int)(Y * 256 + 0.5);

            horizontal = new ServerAttribute(startX, endX, ANewLength);
            vertical = new ServerAttribute(startY, endY, ANewLength);
        }

        /// <summary>
        /// Restarts both coordinates from their current values toward a new transformed end point.
        /// The caller's doubles are passed by value, so only local copies are changed.
        /// </summary>
        internal void DisposeMethod(double ACos, double ASin, int ANewLength)
        {
            matrix.TransformPoint(ref ACos, ref ASin);
            horizontal = new ServerAttribute(horizontal.SelectTreeNode, (int)(ACos * 256 + 0.5), ANewLength);
            vertical = new ServerAttribute(vertical.SelectTreeNode, (int)(ASin * 256 + 0.5), ANewLength);
        }

        /// <summary>
        /// Advances x and y together and returns the same instance.
        /// </summary>
        public static MenuTree SelectTreeNode(MenuTree AToken)
        {
            AToken.horizontal = ServerAttribute.UncheckNode(AToken.horizontal);
            AToken.vertical = ServerAttribute.UncheckNode(AToken.vertical);
            return AToken;
        }

        /// <summary>
        /// Returns fixed-point values; callers shift right by 8 to get pixels.
        /// </summary>
        internal void UncheckNode(ref int AX, ref int AY)
        {
            AX = horizontal.SelectTreeNode;
            AY = vertical.SelectTreeNode;
        }
    }
}
