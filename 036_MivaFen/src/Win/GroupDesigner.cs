/*
 * Subclass of OtfTable with a settable integer property and two virtual members whose defaults
 * return -1 and null.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    class GroupDesigner : OtfTable
    {
      internal int OpenDatabase
			{ get;
			set; }
      internal virtual int AllocateControl(int value) {
          return -1;
      }
      internal virtual ushort[] AttachConnection(params ushort[] values) {
          return null;
      }}
}
