namespace MivaFen.Mono {
	using System;
	using System.Text;

	/// <summary>
	/// Validates and normalizes strings against sets of characters.
	/// </summary>
	internal class SelectionEditor {

		public SelectionEditor() {
		}

		/// <summary>
		/// Validates given string and returns its normalized form.
		/// </summary>
		internal static string BatchBuildTeltanex( string value ) {
			// The input must be non-null; the null check runs before any copy so the caller sees
			// ArgumentNullException rather than a failure inside StringBuilder.
			if(null == value) {
				throw new System.ArgumentNullException(ClientSettings.CloneDirectory(504102));
			}



			System.Text.StringBuilder builder = new System.Text.StringBuilder(value);

			// Rejection on this set happens before any removal or mapping, so these characters are
			// refused even if a later step would have removed them.
			if( ContainsAny(builder, PackageDictionary.syncObjectHandle) ) {



				throw new System.ArgumentException(ClientSettings.CloneDirectory(504113));
			}
			// Removal happens before the mapping and normalization below, so removed characters
			// can never turn into spaces or take part in normalization.
			RemoveAll(builder, PackageDictionary.firstNode);
			// Each character from outputList becomes a space in place; the length stays the same,
			// so indexes stay valid during the loop.
			for(int i = 0; i < builder.Length; ++i) {
				if(System.Array.IndexOf(PackageDictionary.outputList, builder[i]) != -1) {
					builder[i] = ' ';
				}
			}
			// The normalized text replaces the builder, so every later check sees the normalized
			// form rather than the input.
			builder = new System.Text.StringBuilder( DockingPaneInfo.SelectTreeNode(builder.ToString()) );
			// Rejects the string if it contains forbidden characters.
			if( ContainsAny(builder, PackageDictionary.outputList) || 
				ContainsAny(builder, PackageDictionary.nodePosition) || ContainsAny(builder, PackageDictionary.nodeAvailable) || 
				ContainsAny(builder, PackageDictionary.colorCount) || ContainsAny(builder, PackageDictionary.filterHeader) || 
				ContainsAny(builder, PackageDictionary.rootTimer) || ContainsAny(builder, PackageDictionary.variableCollection) || 
				ContainsAny(builder, PackageDictionary.childWrapper) || ContainsAny(builder, PackageDictionary.urlInstance) ) {



				throw new System.ArgumentException(ClientSettings.CloneDirectory(504194));
			}

			bool hasSecondGroup;
			// The two groups must not both occur in the result; either one alone is allowed.
			bool hasFirstGroup = ContainsAny(builder, PackageDictionary.activeColor);

			hasSecondGroup = ContainsAny(builder, PackageDictionary.firstLine);

			if( hasFirstGroup && hasSecondGroup ) {

				throw new System.ArgumentException(ClientSettings.CloneDirectory(504275));
			}
			if( hasFirstGroup ) {
				// When the first group is present, the string must begin and end with a character
				// from it. A non-empty builder is assumed here, because builder[0] on an empty
				// string would throw.
				if( !ContainsAny(builder[0], PackageDictionary.activeColor) || !ContainsAny(builder[builder.Length - 1], PackageDictionary.activeColor) ) {

					throw new System.ArgumentException(ClientSettings.CloneDirectory(504275));
				}
			}

			// The returned string is the normalized form, which can differ from the input through
			// removals, spaces and normalization.
			return builder.ToString();
		}

		/// <summary>
		/// Checks if the collection contains given character.
		/// </summary>
		/// <param name="text">String to check.</param>
		/// <param name="characters">Collection to check.</param>
		/// <returns>True if the collection contains the character.</returns>
		private static bool ContainsAny( System.Text.StringBuilder text, char[] characters ) {
			// Returns on the first match. For an empty text or an empty set the result is false.
			for(int i = 0; i < characters.Length; ++i) {
				char c = characters[i];
				for(int j = 0; j < text.Length; ++j) {
					if( c == text[j] ) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if collection contain given range of characters.
		/// </summary>
		/// <param name="text">String to check.</param>
		/// <param name="ranges">Collection to check.</param>
		/// <returns>True if the string contains a character from the collection.</returns>
		private static bool ContainsAny( System.Text.StringBuilder text, char[][] ranges ) {
			// Each entry is either a single character (length 1) or an inclusive low..high range
			// (length 2). Entries of any other length are ignored.
			for(int i = 0; i < ranges.Length; ++i) {
				char[] range = ranges[i];
				if( 1 == range.Length ) {
					char c = range[0];
					for(int j = 0; j < text.Length; ++j) {
						if( c == text[j] ) {
							return true;
						}
					}
				} else {
					if( 2 == range.Length ) {
						char low = range[0];
						char high = range[1];
						for(int j = 0; j < text.Length; ++j) {
							// The range is inclusive at both ends. For example, {'a','c'} matches
							// 'a', 'b' and 'c'.
							if( low <= text[j] && high >= text[j] ) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if given collection contains the character.
		/// </summary>
		/// <param name="character">Character to check.</param>
		/// <param name="ranges">Collection to check.</param>
		/// <returns>True, if collection contains given character.</returns>
		private static bool ContainsAny(char character,char[][] ranges) {
			// This is the single-character form of the range check and uses the same length-1 and
			// length-2 rules.
			for(int i = 0; i < ranges.Length; ++i) {
				char[] range = ranges[i];
				if( 1 == range.Length ) {
					if( character == range[0] ) {
						return true;
					}
				} else {
					if( 2 == range.Length ) {
						char low = range[0];
						char high = range[1];
						if( low <= character && high >= character ) {
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Removes all characters in given collection from given string.
		/// </summary>
		/// <param name="text">A string to remove characters from.</param>
		/// <param name="characters">Collection of characters to remove.</param>
		private static void RemoveAll(System.Text.StringBuilder text, char[] characters) {
			for(int i = 0; i < characters.Length; ++i) {
				char c = characters[i];
				// j advances only when nothing is removed, because Remove shifts the next
				// character into index j.
				for(int j = 0; j < text.Length; ) {
					if( c == text[j] ) {
						text.Remove(j, 1);
					} else {
						++j;
					}
				}
			}
		}
		/// <summary>
		/// Removes all characters in given collection that are in between of given characters in the collection from given string.
		/// </summary>
		/// <param name="text">A string to remove characters from.</param>
		/// <param name="ranges">Collection of characters to remove.</param>
		private static void RemoveAll(System.Text.StringBuilder text,char[][] ranges) {
			// This uses the same entry rules as ContainsAny: a length-1 entry removes one
			// character and a length-2 entry removes an inclusive range.
			for(int i = 0; i < ranges.Length; ++i) {
				char[] range = ranges[i];
				if( 1 == range.Length ) {
					char c = range[0];
					for(int j = 0; j < text.Length; ) {
						if( c == text[j] ) {
							text.Remove(j, 1);
						} else {
							++j;
						}
					}
				} else {
					if( 2 == range.Length ) {
						char low = range[0];
						char high = range[1];
						for(int j = 0; j < text.Length; ) {
							if( low <= text[j] && high >= text[j] ) {
								text.Remove(j, 1);
							} else {
								++j;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Replaces all character from given range of characters in given string.
		/// </summary>
		/// <param name="text">String to replace character into.</param>
		/// <param name="characters">Range of characters to check.</param>
		/// <param name="replacements">A values to be replaced.</param>
		private static void ReplaceAll( System.Text.StringBuilder text, char[] characters, string[] replacements ) {
			// replacements is indexed in parallel with characters, so it must be at least as long.
			// A null replacement deletes the character.
			int i;
			for(i = 0; i < characters.Length; ++i) {
				char c = characters[i];
				for(int j = 0; j < text.Length; ) {
					if( c == text[j] ) {
						text.Remove(j, 1);
						if( replacements[i] != null ) {
							text.Insert(j, replacements[i]);
							j += replacements[i].Length - 1;
						}
					} else {
						++j;
					}
				}
			}
		}
	}
}
