/*
 * Holds a byte array as an OptionsConverter element. ToString shows the bytes through a per-byte
 * format text between two fixed texts. FormatTeltanex first passes the bytes through the stream's
 * ExitAssistant, then writes the result as two table characters per byte inside '<' and '>'.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
    public class FileSettings : OptionsConverter
    {
		private byte[] lastPropStore;

		public FileSettings()
		{
			// Every instance gets lastUrl set to ProcessDesigner.lockMap, including those built
			// with bytes, because the other constructor chains here.
			lastUrl = ProcessDesigner.lockMap;
		}

		public FileSettings(byte[] lineAvailable)
			: this()
		{
			lastPropStore = lineAvailable;
		}

		public byte[] AddMethod
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			if (lastPropStore != null)
			{
				for (int index = 0; index < lastPropStore.Length; index += 1)
				{
					builder.AppendFormat(IconConverterContextEditor.NavigateXmlFile(92602), lastPropStore[index]);
				}
			}
			return IconConverterContextEditor.NavigateXmlFile(48939) + builder.ToString() + IconConverterContextEditor.NavigateXmlFile(48942);
		}

		internal override void FormatTeltanex(DeviceStream lineAvailable, long managerInitialized) 
		{
			string hexDigits = IconConverterContextEditor.NavigateXmlFile(497158);
			int digit = 0;
			byte[] data = lineAvailable.ExitAssistant.RemoveGroup(lastPropStore, (int)managerInitialized, 1);
			lineAvailable.DisposeMethod.WriteByte((byte)'<');
			if (data != null)
			{
				for (int index = 0; index < data.Length; index += 1) 
				{
					// For byte 0xA7, the high nibble 10 and then the low nibble 7 pick the table
					// characters at those positions, so each byte gives exactly two output bytes.
					digit = (data[index] >> 4) & 15;
					lineAvailable.DisposeMethod.WriteByte((byte)hexDigits[digit]);
					digit = data[index] & 15;
					lineAvailable.DisposeMethod.WriteByte((byte)hexDigits[digit]);
				}
			}
			lineAvailable.DisposeMethod.WriteByte((byte)'>');
		}

		protected internal override bool CheckAddin(OptionsConverter lineAvailable)
		{
			// Returns false for any argument, so a SolutionList holding one of these never
			// compares equal to another.
			return false;
		}

		internal override OptionsConverter IncreaseDockingPane()
		{
			return new FileSettings(lastPropStore);
		}
	}
} 
