/*
 * Converts between big numbers held in ControlSerializerContextEditor and strings whose digits run
 * 0-9 then A-Z. OrderPartition turns a number into text by taking off one low digit at a time, and
 * RebuildAddin parses text back by adding each digit times a growing weight. Normalize uppercases
 * the input and checks every character before parsing, so lowercase letters are accepted.
 * NavigateXmlFile and SaveLine wrap the same two steps for FormLayoutContextEditor values.
 */
using System;
using System.Globalization;
using System.Text;

namespace MivaFen.Inspector {
	internal static class DockingPaneDesignerContextEditor {
		public static string OrderPartition(ControlSerializerContextEditor number) {
			if (ControlSerializerContextEditor.JoinEmulator(number, null)) throw new ArgumentNullException("decimalNumber");
			if (ControlSerializerContextEditor.HidePartition(number, ControlSerializerContextEditor.ReplaceComponent(0))) throw new ArgumentOutOfRangeException("decimalNumber", "The number must be greater than 0.");
			if (ControlSerializerContextEditor.JoinEmulator(number, ControlSerializerContextEditor.ReplaceComponent(0))) return "0";
			StringBuilder digits = new StringBuilder();
			char[] digit = new char[1];
			// Each pass yields the lowest remaining digit and replaces the number with its
			// quotient, stopping once the quotient no longer passes CopyLine against zero.
			while (ControlSerializerContextEditor.CopyLine(number, ControlSerializerContextEditor.ReplaceComponent(0))) {
				ControlSerializerContextEditor quotient = ControlSerializerContextEditor.ProcessMenu(number, ControlSerializerContextEditor.ReplaceComponent(PaneManagerContextEditor.SaveLine(2957199)));
				ControlSerializerContextEditor remainder = ControlSerializerContextEditor.EditConfig(number, ControlSerializerContextEditor.DisposeMethod(quotient, ControlSerializerContextEditor.ReplaceComponent(PaneManagerContextEditor.SaveLine(2957203))));
				number = quotient;
				digit[0] = ToDigit((byte)remainder.CleanComponent());
				// Inserting at the front makes the digits read most significant first, though they
				// are produced lowest first.
				digits.Insert(0, digit);
			}
			return digits.ToString();
		}

		public static string NavigateXmlFile(FormLayoutContextEditor stream) { return OrderPartition(stream.EditConfig()); }

		public static FormLayoutContextEditor SaveLine(string number) { return FormLayoutContextEditor.lineAvailable(RebuildAddin(number)); }

		public static ControlSerializerContextEditor RebuildAddin(string number) {
			string digits = Normalize(number);
			ControlSerializerContextEditor weight = new ControlSerializerContextEditor((long)PaneManagerContextEditor.SaveLine(2957219));
			ControlSerializerContextEditor result = new ControlSerializerContextEditor();
			// Walks from the last character, so the weight starts at its first value for the
			// rightmost digit and is multiplied up by one step for each digit to its left.
			for (int index = number.Length - 1; index >= 0; index -= 1) {
				byte digit = FromDigit(digits[index]);
				result = ControlSerializerContextEditor.AttachDrive(result, ControlSerializerContextEditor.DisposeMethod(ControlSerializerContextEditor.ReplaceComponent(digit), weight));
				weight = ControlSerializerContextEditor.DisposeMethod(weight, ControlSerializerContextEditor.ReplaceComponent(PaneManagerContextEditor.SaveLine(2957227)));
			}
			return result;
		}

		private static char ToDigit(byte value) {
			// Values 0 to 9 map to '0' to '9' and 10 to 35 to 'A' to 'Z'; for example 11 gives 65
			// + 1 = 'B'.
			if (value > 35) throw new ArgumentOutOfRangeException("byteNumber", "The byte number must be between 0 and 35.");
			if (value < 10) return (char)(48 + value);
			return (char)(65 + value - 10);
		}

		private static byte FromDigit(char digit) {
			if (!IsDigit(digit)) throw new ArgumentOutOfRangeException("byteNumber", "The number must contain only digits and upper case letters.");
			// Inverse of ToDigit: 'B' gives 10 + 66 - 65 = 11, and '7' gives 55 - 48 = 7.
			if (digit < 'A') return (byte)(digit - 48);
			return (byte)(10 + digit - 65);
		}

		private static string Normalize(string number) {
			if (string.IsNullOrEmpty(number)) throw new ArgumentNullException("hexNumber");
			// InvariantCulture keeps the uppercasing the same whatever the current culture is; the
			// error message reports the index of the first bad character, not the number itself.
			string result = number.ToUpper(CultureInfo.InvariantCulture);
			for (int index = 0; index < result.Length; index += 1) if (!IsDigit(result[index])) throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The '{0}' number is not a valid hexadecimal number.", index));
			return result;
		}

		private static bool IsDigit(char digit) {
			if (digit < '0' || digit > '9') {
				if (digit >= 'A') return digit <= 'Z';
				return false;
			}
			return true;
		}
	}
}
