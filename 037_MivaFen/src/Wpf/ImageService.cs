/*
 * Parses a line-based UTF-8 text stream into a DriveConverter in three stages, each closed by a
 * marker line. The first line must start with a fixed marker. Header lines follow as
 * space-separated key/value pairs until an end-of-header key, then width lines until an
 * end-of-widths marker, and then lines are skipped until a final marker. Reaching the end of the
 * stream before any required marker throws.
 */
using System;
using System.Text;
using System.Globalization;
using System.Windows;
using System.IO;

namespace MivaFen.Wpf
{
	internal class ImageService
	{
		#region Constructors

		public ImageService()
		{

		}

		#endregion
		#region Static methods

    internal static DriveConverter OrderMemory(Stream valuesEnabled)
    {
      StreamReader reader = new StreamReader(valuesEnabled, Encoding.UTF8);
      string line = reader.ReadLine();

      if (line == null)
        throw new Exception(AssemblyDesigner.ViewDomain(73419));

      if (!line.StartsWith(AssemblyDesigner.ViewDomain(73468)))
        throw new Exception(AssemblyDesigner.ViewDomain(73501));

      DriveConverter metrics = new DriveConverter();
      bool headerDone = false;

      do
      {
        line = reader.ReadLine();

        if (line == null)
          break;
        string[] parts = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        // Lines with fewer than two tokens are skipped, and keys outside the set below are
        // ignored.
        if (parts.Length > 1)
        {
          string key = parts[0];

          // Each recognised key fills one DriveConverter member. Numbers are parsed with the
          // invariant culture, so a dot decimal separator is expected. One key needs four numbers
          // after it, and fewer tokens make the parts indexing throw. One key is true only for a
          // specific value, and the end-of-header key stops the loop.
          if (key == AssemblyDesigner.ViewDomain(73665))
            metrics.ReplaceProcess = parts[1];
          else if (key == AssemblyDesigner.ViewDomain(73682))
            metrics.ExitProject = new double[] { double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[2], CultureInfo.InvariantCulture), double.Parse(parts[3], CultureInfo.InvariantCulture), double.Parse(parts[4], CultureInfo.InvariantCulture) };
          else if (key == AssemblyDesigner.ViewDomain(73699))
            metrics.TestCommand = parts[1];
          else if (key == AssemblyDesigner.ViewDomain(73716))
            metrics.SearchTemplate = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(73733))
            metrics.FreeMemory = parts[1];
          else if (key == AssemblyDesigner.ViewDomain(73754))
            metrics.ShowComponent = parts[1];
          else if (key == AssemblyDesigner.ViewDomain(73767))
            metrics.ClearConnection = parts[1];
          else if (key == AssemblyDesigner.ViewDomain(73796))
            metrics.JoinToolbox = parts[1];
          else if (key == AssemblyDesigner.ViewDomain(73821))
            metrics.ShowDomain = parts[1] == AssemblyDesigner.ViewDomain(74049);
          else if (key == AssemblyDesigner.ViewDomain(73846))
            metrics.AddToolbar = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(73865))
            metrics.DisposeSelection = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(73884))
            metrics.EditRegistry = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(73899))
            metrics.EnableClient = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(73910))
            metrics.CleanQueue = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(73921))
            metrics.PrintNode = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(73956))
            metrics.TestProcess = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(73993))
            metrics.ListDevice = double.Parse(parts[1], CultureInfo.InvariantCulture);
          else if (key == AssemblyDesigner.ViewDomain(74016))
            headerDone = true;
        }
      }
      while (!headerDone);

      // Reached only when the stream ended before the end-of-header key.
      if (!headerDone)
        throw new Exception(AssemblyDesigner.ViewDomain(74058));

      bool widthsDone = false;
      double spaceWidth = 0;
      double maxWidth = 0;
      // The starting values mean any code below 999 lowers firstChar and any code above 0 raises
      // lastChar.
      int firstChar = 999;
      int lastChar = 0;

      while (true)
      {
        line = reader.ReadLine();

        if (line == null)
          break;
        if (line.StartsWith(AssemblyDesigner.ViewDomain(74167)))
        {
          widthsDone = true;
          break;
        }

        // Width lines split on spaces and semicolons. A code marker token takes the next token as
        // the character code, parsed with int.Parse under the current culture. A width marker
        // takes the next token as that code's width, and the scan stops at the first width.
        string[] items = line.Split(new char[] { ' ',
					';' }, StringSplitOptions.RemoveEmptyEntries);
        int charCode = 0;

        for (int index = 0; index < items.Length; index++)
        {
          bool widthFound = false;

          // For example, the tokens code marker, 65, width marker, 722 store 722 at code 65. A
          // width that appears before any code marker is stored at code 0.
          if (items[index] == AssemblyDesigner.ViewDomain(33048))
          {
            charCode = int.Parse(items[index + 1]);
          }
          else if (items[index] == AssemblyDesigner.ViewDomain(74196))
          {
            metrics.UpdateReference[charCode] = double.Parse(items[index + 1], CultureInfo.InvariantCulture);
            widthFound = true;
          }
          if (widthFound)
            break;
        }
        if (charCode != -1)
        {
          // Code 32, the space, also sets the space width; every line also updates the first and
          // last code and the largest width.
          if (charCode == 32)
          {
            spaceWidth = metrics.UpdateReference[charCode];
          }
          if (charCode < firstChar)
            firstChar = charCode;
          if (charCode > lastChar)
            lastChar = charCode;
          if (metrics.UpdateReference[charCode] > maxWidth)
            maxWidth = metrics.UpdateReference[charCode];
        }
        charCode = -1;
      }

      // These totals are written even when the widths marker is missing, but the exception below
      // then keeps the result from being returned.
      metrics.CleanBitmap = spaceWidth;
      metrics.ReplaceAssistant = firstChar;
      metrics.SplitDirectory = lastChar;
      metrics.ProcessBookmark = maxWidth;

      if (!widthsDone)
        throw new Exception(AssemblyDesigner.ViewDomain(74201));

      // The remaining lines are ignored until the end marker; without one, the parse fails.
      bool endFound = false;

      while (true)
      {
        line = reader.ReadLine();

        if (line == null)
          break;
        if (line.StartsWith(AssemblyDesigner.ViewDomain(74306)))
        {
          endFound = true;
          break;
        }
      }
      if (!endFound)
        throw new Exception(AssemblyDesigner.ViewDomain(74335));
      return metrics;
    }

		#endregion
	}
}
