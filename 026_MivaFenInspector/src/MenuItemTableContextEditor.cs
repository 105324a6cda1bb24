/*
 * Reads fields out of a key string. RemoveProcess strips and checks the line breaks, parses the
 * digits into a FormLayoutContextEditor and pads or rejects it by aq_, and each public method then
 * reads one field and disposes the stream through using. The field readers assign ar_ themselves
 * before every read, so they can be called in any order. SaveLine rebuilds a hash from the key's
 * own fields plus the given authentication string and compares it with the key's leading bytes,
 * while NavigateXmlFile checks the trailing checksum.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector {
	internal abstract class MenuItemTableContextEditor : EmulatorAttributeContextEditor {
		public abstract bool OrderPartition(string key);
		protected MenuItemTableContextEditor() {}

		public bool NavigateXmlFile(string key) {
			using (FormLayoutContextEditor stream = RemoveProcess(key)) {
				return ExitAssistant(stream);
			}
		}

		public bool SaveLine(string key, string authenticationData) {
			if (authenticationData == null) throw new ArgumentNullException("authenticationDataBase64");
			using (FormLayoutContextEditor stream = RemoveProcess(key)) {
				// The algorithm selector, serial and options all come from the key itself; only
				// the authentication string comes from the caller.
				byte[] hash = OptionsManagerContextEditor.SaveLine(new EmulatorContextContextEditor((ControlHelperContextEditor)DisposeMethod(stream)) { aqb = authenticationData, aqc = ReadSerial(stream), aqe = ReadFirstOption(stream), aqf = ReadSecondOption(stream) });
				stream.ar_ = 0;
				List<byte> stored = new List<byte>();
				// Reads 16 values of 8 bits from the start and compares them with the first 16
				// bytes of the hash, returning false at the first mismatch.
				for (int index = 0; index < 16; index += 1) stored.Add((byte)stream.ToggleDatabase(8));
				for (int index = 0; index < stored.Count; index += 1) if (stored[index] != hash[index]) return false;
				return true;
			}
		}

		public byte RebuildAddin(string key) {
			using (FormLayoutContextEditor stream = RemoveProcess(key)) {
				return DisposeMethod(stream);
			}
		}

		public ushort ReplaceComponent(string key) {
			using (FormLayoutContextEditor stream = RemoveProcess(key)) {
				return ReadSerial(stream);
			}
		}

		public DateTime AttachDrive(string key) {
			using (FormLayoutContextEditor stream = RemoveProcess(key)) {
				return ReadDate(stream);
			}
		}

		public byte ToggleDatabase(string key) {
			using (FormLayoutContextEditor stream = RemoveProcess(key)) {
				return ReadFirstOption(stream);
			}
		}

		public byte EditConfig(string key) {
			using (FormLayoutContextEditor stream = RemoveProcess(key)) {
				return ReadSecondOption(stream);
			}
		}

		protected static FormLayoutContextEditor RemoveProcess(string key) {
			FormLayoutContextEditor stream = DockingPaneDesignerContextEditor.SaveLine(OptionsManagerContextEditor.ToggleDatabase(key));
			// A short stream is copied into a new one after an activeMessage call that takes the
			// shortfall as its count; a long one is disposed and rejected.
			if (stream.aq_ < PaneManagerContextEditor.SaveLine(2957520)) {
				FormLayoutContextEditor padded = null;
				try {
					padded = new FormLayoutContextEditor();
					int padding = PaneManagerContextEditor.SaveLine(2957524) - (int)stream.aq_;
					padded.activeMessage(PaneManagerContextEditor.SaveLine(2957528), padding);
					padded.lastPropStore(stream);
					stream.Dispose();
					stream = padded;
					// Clearing padded after the swap keeps the finally block from disposing the
					// stream being returned; it only disposes padded when an exception stops the
					// copy early.
					padded = null;
				} finally {
					if (padded != null) padded.Dispose();
				}
			} else if (stream.aq_ > PaneManagerContextEditor.SaveLine(2957532)) {
				stream.Dispose();
				throw new ArgumentException("Provided data has invalid length.");
			}
			return stream;
		}

		protected static byte DisposeMethod(FormLayoutContextEditor stream) {
			stream.ar_ = PaneManagerContextEditor.SaveLine(2957536);
			return (byte)stream.ToggleDatabase(PaneManagerContextEditor.SaveLine(2957540));
		}

		protected static bool ExitAssistant(FormLayoutContextEditor stream) {
			// The checksum covers everything before checksumPosition, and the stored value read at
			// that position must equal it.
			int checksumPosition = (int)stream.aq_ - PaneManagerContextEditor.SaveLine(2957544);
			short checksum = OptionsManagerContextEditor.NavigateXmlFile(stream, checksumPosition);
			stream.ar_ = checksumPosition;
			return (short)stream.ToggleDatabase(PaneManagerContextEditor.SaveLine(2957548)) == checksum;
		}

		private static ushort ReadSerial(FormLayoutContextEditor stream) {
			stream.ar_ = PaneManagerContextEditor.SaveLine(2957552);
			return (ushort)stream.ToggleDatabase(PaneManagerContextEditor.SaveLine(2957556));
		}

		private static DateTime ReadDate(FormLayoutContextEditor stream) {
			stream.ar_ = PaneManagerContextEditor.SaveLine(2957560);
			byte day = (byte)stream.ToggleDatabase(PaneManagerContextEditor.SaveLine(2957564));
			byte month = (byte)stream.ToggleDatabase(PaneManagerContextEditor.SaveLine(2957568));
			int year = stream.ToggleDatabase(PaneManagerContextEditor.SaveLine(2957572)) + PaneManagerContextEditor.SaveLine(2957576);
			// A stored year equal to this value yields DateTime.MinValue; any other invalid day or
			// month makes the DateTime constructor throw ArgumentOutOfRangeException.
			if (year == PaneManagerContextEditor.SaveLine(2957580)) return DateTime.MinValue;
			return new DateTime(year, month, day);
		}

		private static byte ReadFirstOption(FormLayoutContextEditor stream) {
			stream.ar_ = PaneManagerContextEditor.SaveLine(2957584);
			return (byte)stream.ToggleDatabase(PaneManagerContextEditor.SaveLine(2957588));
		}

		private static byte ReadSecondOption(FormLayoutContextEditor stream) {
			stream.ar_ = PaneManagerContextEditor.SaveLine(2957592);
			return (byte)stream.ToggleDatabase(PaneManagerContextEditor.SaveLine(2957596));
		}
	}
}
