/*
 * Reads and writes bit fields, most significant bit first, inside a window of a byte array given
 * by start offset and length. Both factories fill the same fields from their arguments and seed
 * the register from SaveLine values. A 32-bit register, bitBuffer, holds pending bits and bitCount
 * counts the positions left; DisposeMethod stores one byte and ExitAssistant loads one whenever
 * the count reaches zero. messageCollection stores the remaining bits after writing, and
 * ToggleDatabase realigns the reader.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  internal class TemplateContextEditor
  {
    /// <summary>
    /// The caller's array is kept by reference, so bytes written here appear in it directly.
    /// </summary>
    private byte[] dataBuffer;

    private int startOffset;

    /// <summary>
    /// Together with startOffset this sets the window end, startOffset + dataLength, which both
    /// byte moves check.
    /// </summary>
    private uint dataLength;

    /// <summary>
    /// Absolute index into dataBuffer, starting at startOffset and advanced once per byte moved.
    /// </summary>
    private uint position;
    private uint bitBuffer;
    private uint bitCount;

    public TemplateContextEditor() { }

    public static TemplateContextEditor lineAvailable(byte[] lineAvailable, int managerInitialized, uint activeMessage)
    {
      TemplateContextEditor lastProp = new TemplateContextEditor();
      lastProp.dataBuffer = lineAvailable;
      lastProp.startOffset = managerInitialized;
      lastProp.dataLength = activeMessage;
      lastProp.position = (uint)managerInitialized;
      lastProp.bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2702081);
      lastProp.bitCount = (uint)PaneManagerContextEditor.SaveLine(2702085);
      return lastProp;
    }

    public static TemplateContextEditor managerInitialized(byte[] lineAvailable, int managerInitialized, uint activeMessage)
    {
      TemplateContextEditor lastProp = new TemplateContextEditor();
      lastProp.dataBuffer = lineAvailable;
      lastProp.startOffset = managerInitialized;
      lastProp.dataLength = activeMessage;
      lastProp.position = (uint)managerInitialized;
      lastProp.bitBuffer = (uint)PaneManagerContextEditor.SaveLine(2702089);
      lastProp.bitCount = (uint)PaneManagerContextEditor.SaveLine(2702093);
      return lastProp;
    }

    public int activeMessage()
    {
      // Bytes moved so far; for example a start of 10 and position 14 give 4.
      return (int)((long)(ulong)position - startOffset);
    }

    public void lastPropStore(uint lineAvailable, uint managerInitialized)
    {
      // Steps the index down by 1, so each call writes a single bit, most significant first.
      for (int childVariable = (int)managerInitialized - 1; childVariable >= 0; childVariable -= 1)
        EditConfig((lineAvailable >> childVariable) & 0x1);
    }

    public uint childVariable(uint lineAvailable)
    {
      uint managerInitialized = 0;
      // Reads one bit per step while the index drops by 1, so a count of n collects n bits.
      for (int activeMessage = (int)lineAvailable - 1; activeMessage >= 0; activeMessage -= 1)
        managerInitialized |= (uint)(RemoveProcess() << activeMessage);
      return managerInitialized;
    }

    public bool messageCollection()
    {

      // Stores the pending byte and fails when the window is already full.
      if (!DisposeMethod())
        return false;
      if ((int)bitCount == 1 && !DisposeMethod())
        return false;
      return true;
    }

    public bool ToggleDatabase()
    {
      // When the register's top bit is set one more byte is loaded; clearing bitCount then makes
      // the next read load a fresh byte.
      if ((bitBuffer & 0x80000000u) == 0x80000000u)
        if (!ExitAssistant()) return false;

      this.bitCount = 0u;

      return true;
    }

    private void EditConfig(uint lineAvailable)
    {
      // An empty register is first stored out, which resets bitCount before the bit is placed.
      if (bitCount == 0)
        DisposeMethod();
      bitCount -= 1;
      bitBuffer = bitBuffer | (lineAvailable << (int)bitCount);
    }

    private uint RemoveProcess()
    {
      // An empty register is refilled before the next bit is taken from position bitCount.
      if (bitCount == 0) ExitAssistant();
      bitCount -= 1;
      return (bitBuffer >> (int)bitCount) & 0x00000001;
    }

    private bool DisposeMethod()
    {
      bitBuffer <<= 1;
      bitBuffer &= 0xffffffff;
      // After the shift bitCount becomes 31 only when the register is exactly 0x80000000,
      // otherwise 30.
      bitCount = (bitBuffer == 0x80000000u) ? ((uint)0x0000001f) : ((uint)0x0000001e);
      // startOffset plus dataLength is computed as a long, so the window end cannot overflow.
      if ((long)(ulong)position >= startOffset + dataLength) return false;
      // The stored byte is the register shifted right by a SaveLine amount.
      dataBuffer[position++] = (byte)(bitBuffer >> PaneManagerContextEditor.SaveLine(2702221));
      return true;
    }

    private bool ExitAssistant()
    {
      bitBuffer <<= 1;
      bitBuffer &= 0xffffffff;
      // bitCount becomes 32 when the shifted register is exactly 0x80000000, otherwise 31.
      bitCount = (bitBuffer == 0x80000000u) ? 0x00000020u : 0x0000001fu;
      if ((long)(ulong)position >= startOffset + dataLength) return false;
      // The new byte is ORed into the low bits after the shift.
      bitBuffer |= dataBuffer[position++];
      return true;
    }
  }
}
