/*
 * Stores four doubles in a packed struct that other wrappers pass by value to GroupSet, and can
 * pack them into a single 32-bit value.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
  using System.Runtime.InteropServices;

  internal class SymbolEditor
  {
    /// <summary>
    /// Sequential layout with Pack = 1 keeps the four doubles back to back in declaration order, 32
    /// bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct AssistantManager
    {
      internal double activeColor;
      internal double firstCancel;
      internal double logLength;
      internal double timerCount;
    }

    internal SymbolEditor.AssistantManager activeColor;
    
    internal SymbolEditor(double activeColor, double firstCancel, double logLength, double timerCount)
    {
      this.activeColor = new SymbolEditor.AssistantManager();
      this.activeColor.activeColor = activeColor;
      this.activeColor.firstCancel = firstCancel;
      this.activeColor.logLength = logLength;
      this.activeColor.timerCount = timerCount;
    }
    
    /// <summary>
    /// Scales each component from 0–1 to 0–255, rounds by adding 0.5 before truncation, and places
    /// activeColor in the top byte down to timerCount in the bottom. For example, (1, 0.5, 0, 1)
    /// gives 255, 128, 0, 255, which is 0xFF8000FF. Components above 1 spill into the neighbouring
    /// byte.
    /// </summary>
    internal uint RemoveMethod()
    {
      return ((uint)(activeColor.activeColor * 255 + 0.5) << 24)
        + ((uint)(activeColor.firstCancel * 255 + 0.5) << 16)
        + ((uint)(activeColor.logLength * 255 + 0.5) << 8)
        + (uint)(activeColor.timerCount * 255 + 0.5);
    }
  }
}
