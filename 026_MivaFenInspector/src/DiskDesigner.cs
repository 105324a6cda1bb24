/*
 * Two named values, zero and one.
 */
using System.Drawing.Imaging;

namespace MivaFen.Inspector
{
    enum DiskDesigner
    {
        reasonMap = 0,
        childGenerator = 1
    }
}
