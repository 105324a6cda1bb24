/*
 * Splits the glyph buffer into syllables with a table-driven state machine and stamps each glyph
 * with a serial and a type. It then hands each run the buffer reports to DeployProcess.
 * FindSyllables drives the StoreOptions tables and calls MarkSyllable whenever an action closes a
 * token. IncreaseTreeNode runs it first, then steps through the runs with DisposePage.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class WindowTree : ReferenceSet
	{
		public bool IncreaseTreeNode(NodeEventArgs plan, MivaFen.Graphics.Fonts.Otf.OtfFont font, ConnectionList buffer)
		{
			this.FindSyllables(buffer);

			int count = buffer.PrintForm;
			int start = 0;
			// With an empty buffer the loop never runs, and the method returns false in every
			// case.
			int end = (count != 0) ? buffer.DisposePage(0) : 0;
			while (start < count)
			{
				buffer.DeployProcess(start, end);
				start = end;
				end = buffer.DisposePage(start);
			}
			return false;
		}

		/// <summary>
		/// Writes serial &lt;&lt; 4 | syllableType into ChangeDrive for each glyph in [start, end).
		/// The serial runs 1 to 15 and wraps to 1, never 0, so it fits the high nibble. For
		/// example, serial 3 with type 5 gives 53, and serial 15 returns 1.
		/// </summary>
		private int MarkSyllable(ControlSettings[] glyphs, int start, int end, int serial, int syllableType)
		{
			for (int i = start; i < end; i++)
			{
				glyphs[i].ChangeDrive = (byte)(serial << 4 | syllableType);
			}
			serial++;
			if (serial == 16)
			{
				serial = 1;
			}
			return serial;
		}

		private void FindSyllables(ConnectionList buffer)
		{
			ControlSettings[] glyphs = buffer.OrderSymbol;
			short[] keys = StoreOptions.colorHeader;
			short[] indices = StoreOptions.caption;
			int state = 31;
			int tokenStart = 0;
			int tokenEnd = 0;
			int action = 0;
			int position = 0;
			int end = buffer.PrintForm;
			int eof = end;
			int serial = 1;
			while (true)
			{
				int transition;
				if (position != end)
				{
					if (StoreOptions.nameLength[state] == 10)
					{
						tokenStart = position;
					}
					// Each state owns a key range at keys[2*state] and keys[2*state+1]. A value
					// inside it picks offset value minus low; anything else picks slot span. For
					// example, range 10 to 20 maps 14 to offset 4.
					int keyIndex = state << 1;
					int span = StoreOptions.variablePosition[state];
					int offset = span;
					if (span > 0 && keys[keyIndex] <= glyphs[position].ResolveMenu && glyphs[position].ResolveMenu <= keys[1 + keyIndex])
					{
						offset = glyphs[position].ResolveMenu - keys[keyIndex];
					}
					transition = indices[StoreOptions.nodeDisposed[state] + offset];
				}
				else if (position == eof && StoreOptions.lockCount[state] > 0)
				{
					transition = StoreOptions.lockCount[state] - 1;
				}
				else
				{
					break;
				}

				state = StoreOptions.pathID[transition];
				switch (StoreOptions.colorDisposed[transition])
				{
				// Codes that decrement position close a token before the current glyph, and the
				// increment below rereads that glyph in the new state. Codes that set position to
				// tokenEnd - 1 resume just after the last accepted glyph.
				case 2:
					tokenEnd = position + 1;
					break;
				case 11:
					tokenEnd = position + 1;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 5);
					break;
				case 13:
					tokenEnd = position;
					position--;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 0);
					break;
				case 14:
					tokenEnd = position;
					position--;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 1);
					break;
				case 17:
					tokenEnd = position;
					position--;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 2);
					break;
				case 19:
					tokenEnd = position;
					position--;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 3);
					break;
				case 15:
					tokenEnd = position;
					position--;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 4);
					buffer.propStorePosition |= 64;
					break;
				case 16:
					tokenEnd = position;
					position--;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 5);
					break;
				case 1:
					position = tokenEnd - 1;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 0);
					break;
				case 3:
					position = tokenEnd - 1;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 1);
					break;
				case 7:
					position = tokenEnd - 1;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 2);
					break;
				case 8:
					position = tokenEnd - 1;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 3);
					break;
				case 4:
					position = tokenEnd - 1;
					serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 4);
					buffer.propStorePosition |= 64;
					break;
				// Code 6 picks the syllable type from the action remembered by codes 18, 5 and 12.
				case 6:
					switch (action)
					{
					case 1:
						position = tokenEnd - 1;
						serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 0);
						break;
					case 5:
						position = tokenEnd - 1;
						serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 4);
						buffer.propStorePosition |= 64;
						break;
					case 6:
						position = tokenEnd - 1;
						serial = this.MarkSyllable(glyphs, tokenStart, tokenEnd, serial, 5);
						break;
					}
					break;
				case 18:
					tokenEnd = position + 1;
					action = 1;
					break;
				case 5:
					tokenEnd = position + 1;
					action = 5;
					break;
				case 12:
					tokenEnd = position + 1;
					action = 6;
					break;
				}

				if (StoreOptions.outputLength[state] == 9)
				{
					tokenStart = 0;
				}
				position++;
			}
		}
	}
}
