/*
 * Reads a line-oriented metrics description from a UTF-8 stream into a TextFileInvoker. The input
 * has three stages that must come in order: a header of key/value lines closed by a marker key, a
 * data section of per-channel values closed by an end-of-data line, and an end-of-file line. An
 * empty stream, a wrong first line or any missing stage raises a plain Exception, and a malformed
 * number raises the parse exception.
 */
namespace MivaFen.Win
{
  using System;
  using System.Globalization;
  using System.IO;

  class OutlineTree
  {
    public OutlineTree()
    { }

    internal static TextFileInvoker AllocateTextFile(Stream previousMessage)
    {
      // The reader is never disposed here, so the stream stays open and the caller keeps ownership
      // of it.
      StreamReader sr = new StreamReader(previousMessage, System.Text.Encoding.UTF8);

      // read header line
      string line = sr.ReadLine();
      if (line == null)
        throw new Exception(TreeNodeStream.RebuildEmulator(74411));
      if (!line.StartsWith(TreeNodeStream.RebuildEmulator(74460)))
        throw new Exception(TreeNodeStream.RebuildEmulator(74493));

      TextFileInvoker tp = new TextFileInvoker();
      bool eof = false;
      string[] tokens;
      do
      {
        line = sr.ReadLine();
        if (line == null)
          break;
        tokens = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Lines with fewer than two tokens are skipped. Every header key, including the one that
        // ends the header, therefore needs a value after it.
        if (tokens.Length <= 1)
          continue;
        // --------------------
        // header section
        // --------------------
        string key = tokens[0];
        // Unknown keys are ignored, and a repeated key overwrites the earlier value. Numbers use
        // the invariant culture, so '.' is the decimal separator on any locale. The four-number
        // key needs five tokens, or indexing throws.
        if (key == TreeNodeStream.RebuildEmulator(74657))
          tp.CloseMemory = tokens[1];
        else if (key == TreeNodeStream.RebuildEmulator(74674))
          tp.ClearToolbox = tokens[1];
        else if (key == TreeNodeStream.RebuildEmulator(74708))
          tp.ExitContext = tokens[1];
        else if (key == TreeNodeStream.RebuildEmulator(74729))
          tp.HideMethod = tokens[1];
        else if (key == TreeNodeStream.RebuildEmulator(73538))
          tp.BatchBuildDialog = new double[] { double.Parse(tokens[1], CultureInfo.InvariantCulture), double.Parse(tokens[2], CultureInfo.InvariantCulture), double.Parse(tokens[3], CultureInfo.InvariantCulture), double.Parse(tokens[4], CultureInfo.InvariantCulture) };
        else if (key == TreeNodeStream.RebuildEmulator(74742))
          tp.DeployEmulator = tokens[1];
        else if (key == TreeNodeStream.RebuildEmulator(74771))
          tp.AllocatePartition = tokens[1];
        else if (key == TreeNodeStream.RebuildEmulator(74821))
          tp.RegisterDeployment = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74859))
          tp.OrderBitmap = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74691))
          tp.UpdateFunction = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74840))
          tp.IncreaseAssistant = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74874))
          tp.FindActivity = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74885))
          tp.CheckView = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74896))
          tp.OpenBuilder = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74931))
          tp.SearchDisk = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74968))
          tp.TestPage = double.Parse(tokens[1], CultureInfo.InvariantCulture);
        else if (key == TreeNodeStream.RebuildEmulator(74796))
          tp.DisposeMethod = tokens[1] == TreeNodeStream.RebuildEmulator(75024);
        else if (key == TreeNodeStream.RebuildEmulator(74991))
          eof = true; // now we are ready to read data
        // --------------------
      } while (!eof);
      // Reaching the end of the stream before the closing header key leaves eof false and lands
      // here.
      if (!eof)
        throw new Exception(TreeNodeStream.RebuildEmulator(75033));

      // read data
      bool find_end_of_data = false;
      // Running statistics over the data lines. The lowest channel starts at 999 and the highest
      // at 0, so together they cover every channel seen. The value for channel 32 and the largest
      // value are also kept.
      double register_component = 0, split_drive = 0;
      int publish_component = 999, rebuild_partition = 0;
      while (true)
      {
        line = sr.ReadLine();
        if (line == null)
          break;
        if (line.StartsWith(TreeNodeStream.RebuildEmulator(75142)))
        {
          find_end_of_data = true;
          break;
        }

        // Lines split on spaces and semicolons. Once the value following the value marker is
        // stored at the current channel, the rest of the line is ignored, so the channel token
        // must come first. Example: channel marker, 65, value marker, 600 stores 600 at entry 65.
        tokens = line.Split(new char[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
        int channel = 0;
        for (int i = 0; i < tokens.Length; i++)
        {
          bool abort_opening = false;
          if (tokens[i] == TreeNodeStream.RebuildEmulator(33264))
          {
            channel = int.Parse(tokens[i + 1]);
          }
          else if (tokens[i] == TreeNodeStream.RebuildEmulator(75171))
          {
            tp.ProcessRegistry[channel] = double.Parse(tokens[i + 1], CultureInfo.InvariantCulture);
            abort_opening = true;
          }
          if (abort_opening)
            break;
        }
        if (channel != -1)
        {
          if (channel == 32)
            register_component = tp.ProcessRegistry[channel];
          if (channel < publish_component)
            publish_component = channel;
          if (channel > rebuild_partition)
            rebuild_partition = channel;
          if (tp.ProcessRegistry[channel] > split_drive)
            split_drive = tp.ProcessRegistry[channel];
        }
        channel = -1;
      }
      tp.RegisterComponent = register_component;
      tp.PublishComponent = publish_component;
      tp.RebuildPartition = rebuild_partition;
      tp.SplitDrive = split_drive;
      // The statistics are written before this check, but a missing end-of-data line still throws
      // and nothing is returned.
      if (!find_end_of_data)
        throw new Exception(TreeNodeStream.RebuildEmulator(75176));

      // read end of file
      bool find_end_of_file = false;
      // Any lines between the data section and the end-of-file marker are skipped without
      // inspection.
      while (true)
      {
        line = sr.ReadLine();
        if (line == null)
          break;
        if (line.StartsWith(TreeNodeStream.RebuildEmulator(75281)))
        {
          find_end_of_file = true;
          break;
        }
      }
      if (!find_end_of_file)
        throw new Exception(TreeNodeStream.RebuildEmulator(75310));

      return tp;
    }
  }
}
