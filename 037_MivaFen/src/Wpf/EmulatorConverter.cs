/*
 * Splits text lines into runs of code points that share one ActivatorInvoker value, and pairs each
 * run with an ActivatorSerializer that carries the line's direction. ViewDomain classifies a
 * single code point by range. OrderMemory walks every line, calls ViewDomain for each code point
 * and cuts a new run whenever the classification changes. ActivatorInvoker.optionsCollection acts
 * as neutral: such code points join whatever run is open.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class EmulatorConverter
	{
		#region Constructors

		public EmulatorConverter()
		{

		}

		#endregion
		#region Static methods

    /// <summary>
    /// Runs never span lines: each line ends with a flush and the current value resets to neutral,
    /// so a line with no code points still adds one empty run. Trace: A (value X), a neutral space,
    /// then B (value Y) gives [A, space] tagged X, followed by [B] tagged Y.
    /// </summary>
    internal static List<FormOptions> OrderMemory(
      List<PartitionList> valuesEnabled)
    {
      List<FormOptions> runs = new List<FormOptions>();
      ActivatorInvoker currentScript = ActivatorInvoker.optionsCollection;
      List<int> codes = new List<int>();

      for (int lineIndex = 0;
        lineIndex < valuesEnabled.Count; lineIndex++)
      {
        int[] chars = valuesEnabled[lineIndex].currentLog;

        for (int charIndex = 0; charIndex < chars.Length; charIndex++)
        {
          ActivatorInvoker script = ViewDomain(chars[charIndex],
            valuesEnabled[lineIndex].currentMessage);

          // A neutral code point, or a run that has no value yet, never forces a cut.
          if (script == ActivatorInvoker.optionsCollection
            || currentScript == ActivatorInvoker.optionsCollection
            || script == currentScript)
            codes.Add(chars[charIndex]);
          else
          {
            // The closed run is tagged with currentScript, the value of the codes already
            // collected, not with the new code point's value.
            ActivatorSerializer settings = new ActivatorSerializer(
              valuesEnabled[lineIndex].currentMessage == PdfTextDirection.RightToLeft
              ? TextFileSettings.currentMessage : TextFileSettings.optionsCollection, currentScript, AssemblyDesigner.ViewDomain(81803));
            FormOptions run = new FormOptions(codes.ToArray(),
              settings);

            runs.Add(run);
            codes.Clear();
            codes.Add(chars[charIndex]);
          }
          // Neutral code points leave currentScript unchanged, so a later code point is still
          // compared with the last non-neutral one.
          if (script != ActivatorInvoker.optionsCollection)
            currentScript = script;
        }
        ActivatorSerializer lastSettings = new ActivatorSerializer(valuesEnabled[lineIndex].currentMessage
          == PdfTextDirection.RightToLeft ? TextFileSettings.currentMessage
          : TextFileSettings.optionsCollection, currentScript, AssemblyDesigner.ViewDomain(81803));
        FormOptions lastRun = new FormOptions(codes.ToArray(), lastSettings);

        runs.Add(lastRun);
        codes.Clear();
        currentScript = ActivatorInvoker.optionsCollection;
      }
      return runs;
    }


		/// <summary>
		/// Maps one code point to an ActivatorInvoker by testing inclusive ranges in order. The
		/// first match wins, and anything unmatched, including negative values, stays neutral.
		/// </summary>
		internal static ActivatorInvoker ViewDomain(int valuesEnabled,
			PdfTextDirection optionsCollection)
		{
			ActivatorInvoker script = ActivatorInvoker.optionsCollection;

			// Only this range depends on direction: in right-to-left lines it is neutral and joins
			// the surrounding run; otherwise it gets currentMessage.
			if (valuesEnabled >= 0 && valuesEnabled <= 0x024F)
			{
				if (optionsCollection == PdfTextDirection.RightToLeft)
				{
					script = ActivatorInvoker.optionsCollection;
				}
				else
				{
					script = ActivatorInvoker.currentMessage;
				}
			}
			else if ((valuesEnabled >= 0x0590 && valuesEnabled <= 0x05FF) || 
				(valuesEnabled >= 0xFB00 && valuesEnabled <= 0xFB4F))
			{
				script = ActivatorInvoker.optionsHeader;
			}
			else if ((valuesEnabled >= 0x0600 && valuesEnabled <= 0x06FF) ||
				(valuesEnabled >= 0x0870 && valuesEnabled <= 0x089F) ||
				(valuesEnabled >= 0x08A0 && valuesEnabled <= 0x08FF) ||
				(valuesEnabled >= 0xFB50 && valuesEnabled <= 0xFDFF) ||
				(valuesEnabled >= 0xFE70 && valuesEnabled <= 0xFEFF) ||
				(valuesEnabled >= 0x10EC0 && valuesEnabled <= 0x10EFF))
			{
				script = ActivatorInvoker.urlLength;
			}
			else if ((valuesEnabled >= 0x0900 && valuesEnabled <= 0x097F) || 
				(valuesEnabled >= 0xA8E0 && valuesEnabled <= 0xA8FF) ||
				(valuesEnabled >= 0x11B00 && valuesEnabled <= 0x11B5F))
			{
				script = ActivatorInvoker.firstId;
			}
			else if (valuesEnabled >= 0x0980 && valuesEnabled <= 0x09FF)
			{
				script = ActivatorInvoker.parentFilter;
			}
			else if (valuesEnabled >= 0x0A00 && valuesEnabled <= 0x0A7F)
			{
				script = ActivatorInvoker.colorHandle;
			}
			else if (valuesEnabled >= 0x0A80 && valuesEnabled <= 0x0AFF)
			{
				script = ActivatorInvoker.fontInitialized;
			}
			else if (valuesEnabled >= 0x0B00 && valuesEnabled <= 0x0B7F)
			{
				script = ActivatorInvoker.activeCategory;
			}
			else if (valuesEnabled >= 0x0B80 && valuesEnabled <= 0x0BFF)
			{
				script = ActivatorInvoker.currentLog;
			}
			else if (valuesEnabled >= 0x0C00 && valuesEnabled <= 0x0C7F)
			{
				script = ActivatorInvoker.syncObject;
			}
			else if (valuesEnabled >= 0x0C80 && valuesEnabled <= 0x0CFF)
			{
				script = ActivatorInvoker.parentAddress;
			}
			else if (valuesEnabled >= 0x0D00 && valuesEnabled <= 0x0D7F)
			{
				script = ActivatorInvoker.urlDisposed;
			}
			else if (valuesEnabled >= 0x0E00 && valuesEnabled <= 0x0E7F)
			{
				script = ActivatorInvoker.colorAvailable;
			}
			else if (valuesEnabled >= 0x0E80 && valuesEnabled <= 0x0EFF)
			{
				script = ActivatorInvoker.syncObjectDisposed;
			}
			else if ((valuesEnabled >= 0x1000 && valuesEnabled <= 0x109F) || 
				(valuesEnabled >= 0xAA60 && valuesEnabled <= 0xAA7F) ||
				(valuesEnabled >= 0xA9E0 && valuesEnabled <= 0xA9FF))
			{
				script = ActivatorInvoker.captionHandle;
			}
			else if ((valuesEnabled >= 0x1780 && valuesEnabled <= 0x17FF) || 
				(valuesEnabled >= 0x19E0 && valuesEnabled <= 0x19FF))
			{
				script = ActivatorInvoker.keywordsID;
			}
			// A value outside every listed range, such as 0x0D80, returns neutral.
			return script;
		}

		#endregion
	}
}
