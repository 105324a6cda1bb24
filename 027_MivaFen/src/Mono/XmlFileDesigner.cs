/*
 * Validates and normalizes a string in a single pass. SortPane rejects null and any character from
 * one set, deletes a second set and turns a third set into spaces. It then passes the text through
 * FunctionProvider.UpdateTreeNode and rejects the result if it contains characters from a list of
 * sets or breaks a rule about which characters may open and close it. Each rejection throws with a
 * message obtained from EmulatorEventArgs.EditComponent. The private helpers scan or edit a
 * StringBuilder against single characters or, in the char[][] forms, inclusive ranges.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Permissions;

namespace MivaFen.Mono
{
	internal class XmlFileDesigner
	{
	    #region Public Constructors

		public XmlFileDesigner()
		{
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// check value for invalid characters and return the cleaned value
		/// </summary>
		internal static string SortPane(
			string value)
		{
		    #region Standard

			//بررسی دریافت مقدار درستی
			if (value == null)
				throw new ArgumentNullException(EmulatorEventArgs.EditComponent(504102));

			// A StringBuilder lets the removals and replacements below change the text in place.
			StringBuilder buffer = new StringBuilder(value);

			// This set is checked before any removal or replacement, so its characters are refused
			// outright rather than cleaned away.
			if (ContainsChars(buffer, MethodList.activeUserData))
				throw new ArgumentException(EmulatorEventArgs.EditComponent(504113));

			//////////////////////////////////////////////////////////////////////////
			RemoveChars(buffer, MethodList.generatorHandle);

			// Characters of this set become spaces before UpdateTreeNode runs, so the later check
			// against the same set finds only ones that UpdateTreeNode produced.
			for (int index = 0; index < buffer.Length; index++)
				if (Array.IndexOf<char>(MethodList.lineCollection, buffer[index]) != -1)
					buffer[index] = ' ';

			buffer = new StringBuilder(FunctionProvider.UpdateTreeNode(buffer.ToString()));

			//////////////////////////////////////////////////////////////////////////
			//بررسی اولیه برای کاراکترهای غیرمجاز
			if (ContainsChars(buffer, MethodList.lineCollection) ||
				ContainsChars(buffer, MethodList.lastVariable) ||
				ContainsChars(buffer, MethodList.syncObjectSet) ||
				ContainsChars(buffer, MethodList.handlerInstance) ||
				ContainsChars(buffer, MethodList.nextQuery) ||
				ContainsChars(buffer, MethodList.handlerSet) ||
				ContainsChars(buffer, MethodList.pathID) ||
				ContainsChars(buffer, MethodList.nextFont) ||
				ContainsChars(buffer, MethodList.rootLog))
				throw new ArgumentException(EmulatorEventArgs.EditComponent(504194));

			//////////////////////////////////////////////////////////////////////////
			//بررسی شروع و خاتمه مقدار
			bool containsFirstSet = ContainsChars(buffer, MethodList.dataInitialized);
			// If both sets appear, the value is refused. If only the first set appears, its
			// characters must start and end the text, so a value that uses them only in the middle
			// fails.
			bool containsSecondSet = ContainsChars(buffer, MethodList.lastFont);

			if (containsFirstSet && containsSecondSet)
				throw new ArgumentException(EmulatorEventArgs.EditComponent(504275));

			// containsFirstSet being true means the text is not empty, so index 0 and the last
			// index are valid here.
			if (containsFirstSet)
				if (!ContainsChars(buffer[0], MethodList.dataInitialized) ||
					!ContainsChars(buffer[buffer.Length - 1], MethodList.dataInitialized))
					throw new ArgumentException(EmulatorEventArgs.EditComponent(504275));

			#endregion

			return buffer.ToString();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// بررسی موجود بودن کاراکترهای لیست درون کاراکترهای مورد نظر
		/// </summary>
		private static bool ContainsChars(StringBuilder buffer, char[] chars)
		{
			// Returns true at the first listed character found anywhere in the buffer; an empty
			// list or an empty buffer gives false.
			int charIndex;
			int bufferIndex;

			for (charIndex = 0; charIndex < chars.Length; charIndex++)
			{
				char current = chars[charIndex];

				for (bufferIndex = 0; bufferIndex < buffer.Length; bufferIndex++)
					if (current == buffer[bufferIndex])
						return true;
			}

			return false;
		}


		/// <summary>
		/// بررسی موجود بودن کاراکترهای مجاز و بازه های مجاز درون کاراکترها
		/// </summary>
		private static bool ContainsChars(StringBuilder buffer, char[][] ranges)
		{
			// An entry of length 1 matches that character exactly, and an entry of length 2
			// matches the inclusive range from its first to its second character, so { 'a', 'f' }
			// matches 'c'. Entries of any other length are ignored.
			int rangeIndex;
			int bufferIndex;

			for (rangeIndex = 0; rangeIndex < ranges.Length; rangeIndex++)
			{
				char[] range = ranges[rangeIndex];

				if (1 == range.Length)
				{
					char single = range[0];

					for (bufferIndex = 0; bufferIndex < buffer.Length; bufferIndex++)
						if (single == buffer[bufferIndex])
							return true;
				}
				else if (2 == range.Length)
				{
					char lower = range[0];
					char upper = range[1];

					for (bufferIndex = 0; bufferIndex < buffer.Length; bufferIndex++)
						if (lower <= buffer[bufferIndex] && upper >= buffer[bufferIndex])
							return true;
				}
			}

			return false;
		}


		/// <summary>
		/// بررسی موجود بودن کاراکترهای مجاز و بازه های مجاز درون کاراکترها
		/// </summary>
		private static bool ContainsChars(char value, char[][] ranges)
		{
			// Applies the same entry rules as the StringBuilder overload to one character;
			// SortPane uses it on the first and last characters.
			int rangeIndex;

			for (rangeIndex = 0; rangeIndex < ranges.Length; rangeIndex++)
			{
				char[] range = ranges[rangeIndex];

				if (1 == range.Length)
				{
					if (value == range[0])
						return true;
				}
				else if (2 == range.Length)
				{
					char lower = range[0];
					char upper = range[1];

					if (lower <= value && upper >= value)
						return true;
				}
			}

			return false;
		}


		/// <summary>
		/// حذف کاراکترهای ورودی از بافر ورودی
		/// </summary>
		private static void RemoveChars(StringBuilder buffer, char[] chars)
		{
			int charIndex;
			int bufferIndex;

			for (charIndex = 0; charIndex < chars.Length; charIndex++)
			{
				char current = chars[charIndex];

				// The index advances only when nothing was removed, because Remove shifts the next
				// character into the current slot; this way a run such as "aaa" is removed
				// entirely.
				for (bufferIndex = 0; bufferIndex < buffer.Length; )
					if (current == buffer[bufferIndex])
						buffer.Remove(bufferIndex, 1);
					else
						bufferIndex++;
			}
		}


		/// <summary>
		/// حذف کاراکترهای ورودی از بافر ورودی
		/// </summary>
		private static void RemoveChars(StringBuilder buffer, char[][] ranges)
		{
			int rangeIndex;
			int bufferIndex;

			for (rangeIndex = 0; rangeIndex < ranges.Length; rangeIndex++)
			{
				char[] range = ranges[rangeIndex];

				if (1 == range.Length)
				{
					char single = range[0];

					for (bufferIndex = 0; bufferIndex < buffer.Length; )
						if (single == buffer[bufferIndex])
							buffer.Remove(bufferIndex, 1);
						else
							bufferIndex++;
				}
				else if (2 == range.Length)
				{
					char lower = range[0];
					char upper = range[1];

					// A range entry removes every character within its inclusive bounds, and
					// entries of other lengths leave the buffer unchanged.
					for (bufferIndex = 0; bufferIndex < buffer.Length; )
						if (lower <= buffer[bufferIndex] && upper >= buffer[bufferIndex])
							buffer.Remove(bufferIndex, 1);
						else
							bufferIndex++;
				}
			}
		}


		/// <summary>
		/// حذف کاراکترها و جایگزینی مقدار دیگر
		/// </summary>
		private static void ReplaceChars(StringBuilder buffer, char[] chars, string[] replacements)
		{
			// replacements is matched to chars by position, and a null entry deletes the character
			// without inserting anything.
			for (int charIndex = 0; charIndex < chars.Length; charIndex++)
			{
				char current = chars[charIndex];

				for (int bufferIndex = 0; bufferIndex < buffer.Length; )
					if (current == buffer[bufferIndex])
					{
						buffer.Remove(bufferIndex, 1);

						if (replacements[charIndex] != null)
						{
							buffer.Insert(bufferIndex, replacements[charIndex]);
							// Adds one less than the replacement's length and does not increment
							// afterwards, so the scan resumes at the replacement's last character.
							bufferIndex += (replacements[charIndex].Length - 1);
						}
					}
					else
					{
						bufferIndex++;
					}
			}
		}

		#endregion
	}
}
