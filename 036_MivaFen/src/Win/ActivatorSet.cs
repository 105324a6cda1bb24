/*
 * Base type for a text strategy bound to a string and a PdfFont, plus a factory that picks a
 * subclass. The base virtual members do nothing or return 0, null or false, so subclasses supply
 * the behaviour. The text direction starts as left-to-right and can be changed through
 * AttachMemory. CloneNetwork rejects a null font, then uses PluginEventArgs.JoinPath on the string
 * and font to choose between StoreManager and SolutionProvider.
 */
using System;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
  internal class ActivatorSet
  {
    protected string optionsInitialized;
    protected PdfTextDirection queryEnabled;
    protected PdfFont windowHandle;

    /// <summary>
    /// The parameter names are crossed with the field names: the string goes to optionsInitialized
    /// (read through DetachDockingPane) and the font goes to windowHandle (read through
    /// SplitDockingPane).
    /// </summary>
    protected ActivatorSet(string queryEnabled, PdfFont optionsInitialized)
    {
      this.optionsInitialized = queryEnabled;
      windowHandle = optionsInitialized;
      this.queryEnabled = PdfTextDirection.LeftToRight;
    }

    internal PdfTextDirection AttachMemory
    {
      get => queryEnabled;
      set => queryEnabled = value;
    }

    internal string DetachDockingPane
    {
      get => optionsInitialized;
    }

    internal PdfFont SplitDockingPane
    {
      get => windowHandle;
    }

    internal virtual void JoinImage(char[] queryEnabled)
    {
    }

    internal virtual void FormatStream(char[] queryEnabled)
    {
    }

    internal virtual void InsertStream(PluginEventArgs queryEnabled)
    {
    }

    internal virtual double FreeTextFile()
    {
      return 0;
    }

    internal virtual PdfTextLineCollection CheckLine(PdfStringLayoutOptions queryEnabled)
    {
      return null;
    }

    internal virtual bool PublishAspect(Stream queryEnabled, byte[] optionsInitialized, byte[] windowHandle, double lockLength)
    {
      return false;
    }

    internal virtual void ChangeFile(Stream queryEnabled, byte[] optionsInitialized, byte[] windowHandle, string lockLength, PdfTextRenderingMode filterAvailable, double generatorToken, double nodePosition, double filterMap)
    {
    }

    internal static ActivatorSet CloneNetwork(string queryEnabled, PdfFont optionsInitialized, PdfTextDirection windowHandle)
    {
      if (optionsInitialized == null)
        throw new ArgumentNullException(NetworkType.CloseCondition(81149));
      // When JoinPath is true, a NodeStack is built from all three arguments. Only its
      // FreeTextFile result and the direction reach StoreManager; the other branch does not pass
      // the direction on.
      if (PluginEventArgs.JoinPath(queryEnabled, optionsInitialized))
      {
        return new StoreManager(new NodeStack(queryEnabled, optionsInitialized, windowHandle).FreeTextFile(), windowHandle);
      }

      return new SolutionProvider(queryEnabled, optionsInitialized);
    }
  }
}
