/*
 * Reads PDF lexical tokens from a PdfStream one byte at a time. SplitAddin is the entry point: it
 * skips whitespace and % comments, then either reports a delimiter or hands off to a reader for
 * names, literal strings, hex strings, numbers or bare words. Each reader copies the token's bytes
 * into the caller's buffer and returns how many were written, with the kind given through the out
 * parameter. All readers share the stream position; a byte that ends a token is stepped back over
 * with Seek so the next read sees it. Bare words are classified by the static SortImage against a
 * fixed keyword set.
 */
using System.IO;

using MivaFen.Core;

namespace MivaFen.Wpf
{
	internal class SolutionTree
	{
		/// <summary>
		/// Byte source shared by every reader; each advances it and relies on Seek(-1, Current) to
		/// give back one byte.
		/// </summary>
		private PdfStream directiveDisk;

		internal SolutionTree(PdfStream directiveDisk)
		{
			this.directiveDisk = directiveDisk;
		}

		/// <summary>
		/// True for ASCII hex digits: '0'-'9' (48-57), 'A'-'F' (65-70) and 'a'-'f' (97-102).
		/// </summary>
		internal static bool ShowStub(int menuProject)
		{
			return ((menuProject >= 48 && menuProject <= 57) || (menuProject >= 65 && menuProject <= 70) || (menuProject >= 97 && menuProject <= 102));
		}

		/// <summary>
		/// Example: 'c' (99) gives 99 - 97 + 10 = 12. Any other byte gives 0, so callers test the
		/// digit first.
		/// </summary>
		internal static int ConnectPath(int menuProject)
		{
			if (menuProject >= 48 && menuProject <= 57)
			{
				return menuProject - 48;
			}

			if (menuProject >= 65 && menuProject <= 70)
			{
				return menuProject - 65 + 10;
			}

			if (menuProject >= 97 && menuProject <= 102)
			{
				return menuProject - 97 + 10;
			}

			return 0;
		}

		/// <summary>
		/// The first byte picks a case, then both length and every byte must match: 'obj' with
		/// length 3 yields rootGenerator, while 'objx' falls through. Anything unmatched, including
		/// length 0, yields valuesLength. The buffer must hold at least solutionObject bytes.
		/// </summary>
		internal static SymbolService SortImage(byte[] clientServer, int solutionObject)
		{
			if (solutionObject > 0)
			{
				int serverSocket = clientServer[0];

				switch (serverSocket)
				{
					case (int)'R':
						if (solutionObject == 1 && clientServer[0] == 'R')
						{
							return SymbolService.parentAddress;
						}

						break;

					case (int)'t':
						if (solutionObject == 4 && clientServer[0] == 't' && clientServer[1] == 'r' && clientServer[2] == 'u' && clientServer[3] == 'e')
						{
							return SymbolService.syncObjectLength;
						}

						if (solutionObject == 7 && clientServer[0] == 't' && clientServer[1] == 'r' && clientServer[2] == 'a' && clientServer[3] == 'i' && clientServer[4] == 'l' && clientServer[5] == 'e' && clientServer[6] == 'r')
						{
							return SymbolService.keywordsHandle;
						}

						break;

					case (int)'f':
						if (solutionObject == 5 && clientServer[0] == 'f' && clientServer[1] == 'a' && clientServer[2] == 'l' && clientServer[3] == 's' && clientServer[4] == 'e')
						{
							return SymbolService.childName;
						}

						break;

					case (int)'n':
						if (solutionObject == 4 && clientServer[0] == 'n' && clientServer[1] == 'u' && clientServer[2] == 'l' && clientServer[3] == 'l')
						{
							return SymbolService.syncObjectList;
						}

						break;

					case (int)'o':
						if (solutionObject == 3 && clientServer[0] == 'o' && clientServer[1] == 'b' && clientServer[2] == 'j')
						{
							return SymbolService.rootGenerator;
						}

						break;

					case (int)'e':
						if (solutionObject == 6 && clientServer[0] == 'e' && clientServer[1] == 'n' && clientServer[2] == 'd' && clientServer[3] == 'o' && clientServer[4] == 'b' && clientServer[5] == 'j')
						{
							return SymbolService.nodeInstance;
						}

						if (solutionObject == 9 && clientServer[0] == 'e' && clientServer[1] == 'n' && clientServer[2] == 'd' && clientServer[3] == 's' && clientServer[4] == 't' && clientServer[5] == 'r' && clientServer[6] == 'e' && clientServer[7] == 'a' && clientServer[8] == 'm')
						{
							return SymbolService.reasonAvailable;
						}

						break;

					case (int)'s':
						if (solutionObject == 6 && clientServer[0] == 's' && clientServer[1] == 't' && clientServer[2] == 'r' && clientServer[3] == 'e' && clientServer[4] == 'a' && clientServer[5] == 'm')
						{
							return SymbolService.wrapperCount;
						}

						if (solutionObject == 9 && clientServer[0] == 's' && clientServer[1] == 't' && clientServer[2] == 'a' && clientServer[3] == 'r' && clientServer[4] == 't' && clientServer[5] == 'x' && clientServer[6] == 'r' && clientServer[7] == 'e' && clientServer[8] == 'f')
						{
							return SymbolService.namesHeader;
						}

						break;

					case (int)'x':
						if (solutionObject == 4 && clientServer[0] == 'x' && clientServer[1] == 'r' && clientServer[2] == 'e' && clientServer[3] == 'f')
						{
							return SymbolService.versionPosition;
						}

						break;
				}
			}

			return SymbolService.valuesLength;
		}

		/// <summary>
		/// Skips bytes that TemplateHelper.SortImage accepts; the first rejected byte is stepped
		/// back over so the next read returns it, and a stop on end of stream (-1) has nothing to
		/// step back over.
		/// </summary>
		internal void FindVector()
		{
			int orderSource;

			do
			{
				orderSource = directiveDisk.ReadByte();
			}
			while (TemplateHelper.SortImage(orderSource));

			if (orderSource != -1)
			{
				directiveDisk.Seek(-1, SeekOrigin.Current);
			}
		}

		/// <summary>
		/// Skips the rest of a comment line, ending after the first LF or CR or at end of stream;
		/// after CR LF the LF is left for the next read.
		/// </summary>
		internal void OpenAssistant()
		{
			int cleanDescription;

			do
			{
				cleanDescription = directiveDisk.ReadByte();

				if (cleanDescription == 0x0A)
				{
					break;
				}
			}
			while (cleanDescription != 0x0D && cleanDescription != -1);
		}

		/// <summary>
		/// Reads a number and returns its length; the kind starts as generator and becomes
		/// currentManager once a '.' is seen. Example: '-12.5 ' copies '-', '1', '2', '.', '5',
		/// pushes back the space and returns 5. A first byte that cannot start a number is pushed
		/// back and 0 is returned.
		/// </summary>
		internal int RegisterSymbol(byte[] clientServer, out SymbolService displayOrder)
		{
			int regionAccess = 0;

			displayOrder = SymbolService.generator;

			bool scenarioManager = false;

			bool showManager = false;

			int cleanDirective = directiveDisk.ReadByte();

			if (cleanDirective != -1)
			{
				switch (cleanDirective)
				{
					case (int)'.':
						clientServer[regionAccess++] = (byte)cleanDirective;

						displayOrder = SymbolService.currentManager;

						scenarioManager = true;

						break;

					case (int)'+':
					case (int)'-':
					case (int)'0':
					case (int)'1':
					case (int)'2':
					case (int)'3':
					case (int)'4':
					case (int)'5':
					case (int)'6':
					case (int)'7':
					case (int)'8':
					case (int)'9':
						clientServer[regionAccess++] = (byte)cleanDirective;

						showManager = true;

						break;

					default:
						directiveDisk.Seek(-1, SeekOrigin.Current);
						break;
				}
			}

			// Integer part: signs and digits are copied, '.' moves on to the fraction loop and any
			// other byte is pushed back. A full buffer also ends the loop.
			if (showManager)
			{
				bool inputDevice = false;

				while (regionAccess < clientServer.Length)
				{
					cleanDirective = directiveDisk.ReadByte();

					if (cleanDirective != -1)
					{
						switch (cleanDirective)
						{
							case (int)'.':
								clientServer[regionAccess++] = (byte)cleanDirective;

								displayOrder = SymbolService.currentManager;

								scenarioManager = true;

								inputDevice = true;

								break;

							case (int)'+':
							case (int)'-':
								clientServer[regionAccess++] = (byte)cleanDirective;

								break;

							case (int)'0':
							case (int)'1':
							case (int)'2':
							case (int)'3':
							case (int)'4':
							case (int)'5':
							case (int)'6':
							case (int)'7':
							case (int)'8':
							case (int)'9':
								clientServer[regionAccess++] = (byte)cleanDirective;

								break;

							default:
								directiveDisk.Seek(-1, SeekOrigin.Current);

								inputDevice = true;

								break;
						}
					}
					else
					{
						inputDevice = true;
					}

					if (inputDevice)
					{
						break;
					}
				}
			}

			// Fraction part: '-' is skipped without being copied; only digits are stored.
			if (scenarioManager)
			{
				bool dialogDevelopment = false;

				while (regionAccess < clientServer.Length)
				{
					cleanDirective = directiveDisk.ReadByte();

					if (cleanDirective != -1)
					{
						switch (cleanDirective)
						{
							case (int)'-':
								break;

							case (int)'0':
							case (int)'1':
							case (int)'2':
							case (int)'3':
							case (int)'4':
							case (int)'5':
							case (int)'6':
							case (int)'7':
							case (int)'8':
							case (int)'9':
								clientServer[regionAccess++] = (byte)cleanDirective;

								break;

							default:
								directiveDisk.Seek(-1, SeekOrigin.Current);

								dialogDevelopment = true;

								break;
						}
					}
					else
					{
						dialogDevelopment = true;
					}

					if (dialogDevelopment)
					{
						break;
					}
				}
			}

			return regionAccess;
		}

		/// <summary>
		/// Reads a name or bare word until whitespace, a delimiter or end of stream, pushing the
		/// terminator back. The leading '/' of a name has already been consumed by SplitAddin, so a
		/// '/' here ends the token.
		/// </summary>
		internal int RemoveStream(byte[] clientServer)
		{
			int developmentWorkspace = 0;

			bool imageStudio = false;

			while (developmentWorkspace < clientServer.Length)
			{
				int positionConnection = directiveDisk.ReadByte();

				switch (positionConnection)
				{
					case (int)-1:
						imageStudio = true;

						break;

					case (int)0:
					case (int)0x09:
					case (int)0x0A:
					case (int)0x0C:
					case (int)0x0D:
					case (int)0x20:
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)'/':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)'<':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)'>':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)'%':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)'(':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)')':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)'[':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)']':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)'{':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					case (int)'}':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						imageStudio = true;

						break;

					// A '#' starts a two-hex-digit escape. Example: '#20' gives (2 << 4) + 0 = 32,
					// stored as one byte.
					case (int)'#':
						bool localContext = true;

						int firstLocation = -1;

						// Reset so that the combined byte is written only when a second hex digit
						// was read.
						positionConnection = -1;

						int destinationHandle = directiveDisk.ReadByte();

						switch (destinationHandle)
						{
							case (int)'0':
							case (int)'1':
							case (int)'2':
							case (int)'3':
							case (int)'4':
							case (int)'5':
							case (int)'6':
							case (int)'7':
							case (int)'8':
							case (int)'9':
								firstLocation = (destinationHandle - 48) << 4;

								break;

							case (int)'A':
							case (int)'B':
							case (int)'C':
							case (int)'D':
							case (int)'E':
							case (int)'F':
								firstLocation = (destinationHandle - 65 + 10) << 4;

								break;

							case (int)'a':
							case (int)'b':
							case (int)'c':
							case (int)'d':
							case (int)'e':
							case (int)'f':
								firstLocation = (destinationHandle - 97 + 10) << 4;

								break;

							case (int)-1:
								clientServer[developmentWorkspace++] = (byte)'#';
								clientServer[developmentWorkspace++] = (byte)destinationHandle;

								imageStudio = true;

								break;

							// A non-hex byte after '#' is copied with the '#', and reading goes
							// on.
							default:
								clientServer[developmentWorkspace++] = (byte)'#';
								clientServer[developmentWorkspace++] = (byte)destinationHandle;

								localContext = false;

								break;
						}

						if (localContext && !imageStudio)
						{
							int previousContext = directiveDisk.ReadByte();

							switch (previousContext)
							{
								case (int)'0':
								case (int)'1':
								case (int)'2':
								case (int)'3':
								case (int)'4':
								case (int)'5':
								case (int)'6':
								case (int)'7':
								case (int)'8':
								case (int)'9':
									positionConnection = previousContext - 48;

									break;

								case (int)'A':
								case (int)'B':
								case (int)'C':
								case (int)'D':
								case (int)'E':
								case (int)'F':
									positionConnection = previousContext - 65 + 10;

									break;

								case (int)'a':
								case (int)'b':
								case (int)'c':
								case (int)'d':
								case (int)'e':
								case (int)'f':
									positionConnection = previousContext - 97 + 10;

									break;

								case (int)-1:
									clientServer[developmentWorkspace++] = (byte)'#';
									clientServer[developmentWorkspace++] = (byte)destinationHandle;

									imageStudio = true;

									break;

								// When the second byte is not a hex digit, all three bytes are
								// copied as read; that byte is consumed, not pushed back.
								default:
									clientServer[developmentWorkspace++] = (byte)'#';
									clientServer[developmentWorkspace++] = (byte)destinationHandle;
									clientServer[developmentWorkspace++] = (byte)previousContext;

									break;
							}
						}

						if (!imageStudio)
						{
							if (firstLocation != -1)
							{
								if (positionConnection != -1)
								{
									clientServer[developmentWorkspace++] = (byte)(firstLocation + positionConnection);
								}
							}
						}

						break;

					default:
						clientServer[developmentWorkspace++] = (byte)positionConnection;

						break;
				}

				if (imageStudio)
				{
					break;
				}
			}

			return developmentWorkspace;
		}

		/// <summary>
		/// Reads a literal string body after SplitAddin has consumed its '('. inputAddress counts
		/// open parentheses from 1: an unescaped '(' raises it and is kept, while ')' lowers it and
		/// is kept unless it closes the string. If the buffer fills first, the result is its full
		/// length and the rest of the string stays unread.
		/// </summary>
		internal int SearchGroup(byte[] clientServer)
		{
			int dispatcherAction = 0;

			int imageDescription = clientServer.Length;

			int inputAddress = 1;

			int eventSocket = 0;

			int editorProvider = 0;

			while (dispatcherAction < clientServer.Length)
			{
				editorProvider = directiveDisk.ReadByte();

				switch (editorProvider)
				{
					case (int)-1:
						// Setting dispatcherAction to the buffer length leaves the loop; the real
						// count is kept in imageDescription.
						imageDescription = dispatcherAction;

						dispatcherAction = clientServer.Length;

						break;

					case (int)')':
						inputAddress--;

						if (inputAddress == 0)
						{
							imageDescription = dispatcherAction;

							dispatcherAction = clientServer.Length;
						}
						else
						{
							clientServer[dispatcherAction++] = (byte)editorProvider;
						}

						break;

					case (int)'\\':
						editorProvider = directiveDisk.ReadByte();

						switch (editorProvider)
						{
							case (int)-1:
								imageDescription = dispatcherAction;

								dispatcherAction = clientServer.Length;

								break;

							case (int)'(':
								clientServer[dispatcherAction++] = (byte)'(';

								break;

							case (int)')':
								clientServer[dispatcherAction++] = (byte)')';

								break;

							case (int)'\\':
								clientServer[dispatcherAction++] = (byte)'\\';

								break;

							// A backslash before a line end is a continuation: CR, LF or CR LF is
							// dropped and nothing is stored.
							case (int)'\r':
								editorProvider = directiveDisk.ReadByte();

								if (editorProvider != (int)'\n' && editorProvider != -1)
								{
									directiveDisk.Seek(-1, SeekOrigin.Current);
								}

								break;

							case (int)'\n':
								break;

							case (int)'n':
								clientServer[dispatcherAction++] = (byte)'\n';

								break;

							case (int)'r':
								clientServer[dispatcherAction++] = (byte)'\r';

								break;

							case (int)'t':
								clientServer[dispatcherAction++] = (byte)9;

								break;

							case (int)'b':
								clientServer[dispatcherAction++] = (byte)'\b';

								break;

							case (int)'f':
								clientServer[dispatcherAction++] = (byte)'\f';

								break;

							case (int)'0':
							case (int)'1':
							case (int)'2':
							case (int)'3':
							case (int)'4':
							case (int)'5':
							case (int)'6':
							case (int)'7':
							case (int)'8':
							case (int)'9':

								// Up to three digits are read in base 8, and a non-digit after
								// fewer is pushed back. Example: \101 gives (1*8 + 0)*8 + 1 = 65,
								// stored as one byte.
								eventSocket = editorProvider - 48;

								editorProvider = directiveDisk.ReadByte();

								if (editorProvider >= 48 && editorProvider <= 57)
								{
									eventSocket = eventSocket * 8 + (editorProvider - 48);

									editorProvider = directiveDisk.ReadByte();

									if (editorProvider >= 48 && editorProvider <= 57)
									{
										eventSocket = eventSocket * 8 + (editorProvider - 48);
									}
									else if (editorProvider != -1)
									{
										directiveDisk.Seek(-1, SeekOrigin.Current);
									}
								}
								else if (editorProvider != -1)
								{
									directiveDisk.Seek(-1, SeekOrigin.Current);
								}

								clientServer[dispatcherAction++] = (byte)eventSocket;

								break;

							// Any other escaped byte is stored without its backslash.
							default:
								clientServer[dispatcherAction++] = (byte)editorProvider;

								break;
						}

						break;

					case (int)'(':
						inputAddress++;

						clientServer[dispatcherAction++] = (byte)editorProvider;

						break;

					default:
						clientServer[dispatcherAction++] = (byte)editorProvider;

						break;
				}
			}

			return imageDescription;
		}

		/// <summary>
		/// Reads a hex string body after its '&lt;' until '&gt;' or end of stream. Hex digits are
		/// paired high nibble first, e.g. '4a' gives 4*16 + 10 = 74, and all other bytes are
		/// ignored. A last unpaired digit is dropped, so '4a6&gt;' stores one byte.
		/// </summary>
		internal int HideCommand(byte[] clientServer)
		{
			int dispatcherAction = 0;

			int imageDescription = clientServer.Length;

			bool tabTransform = false;

			int displayHandle = 0;

			while (dispatcherAction < clientServer.Length)
			{
				int menuEvent = directiveDisk.ReadByte();

				switch (menuEvent)
				{
					case (int)-1:
					case (int)'>':
						imageDescription = dispatcherAction;

						dispatcherAction = clientServer.Length;

						break;

					case (int)'0':
					case (int)'1':
					case (int)'2':
					case (int)'3':
					case (int)'4':
					case (int)'5':
					case (int)'6':
					case (int)'7':
					case (int)'8':
					case (int)'9':
					case (int)'A':
					case (int)'B':
					case (int)'C':
					case (int)'D':
					case (int)'E':
					case (int)'F':
					case (int)'a':
					case (int)'b':
					case (int)'c':
					case (int)'d':
					case (int)'e':
					case (int)'f':
						if (tabTransform)
						{
							clientServer[dispatcherAction] = (byte)((displayHandle * 16) + ConnectPath(menuEvent));

							dispatcherAction++;
						}
						else
						{
							displayHandle = ConnectPath(menuEvent);
						}

						tabTransform = !tabTransform;

						break;

					case (int)0x0C:
					case (int)0x0D:
						break;

					case (int)0x20:
						break;

					default:
						break;
				}
			}

			return imageDescription;
		}

		/// <summary>
		/// Returns the next token's byte count and kind. Delimiters write nothing and return 0. A
		/// ')', or a '&gt;' not followed by another '&gt;', ends with kind urlList and -1. End of
		/// stream gives kind caption and 0.
		/// </summary>
		internal int SplitAddin(byte[] clientServer, out SymbolService displayOrder)
		{
			int dispatcherAction = 0;

			int eventSocket = 0;

			bool shipProvider = true;

			while (shipProvider)
			{
				eventSocket = directiveDisk.ReadByte();

				switch (eventSocket)
				{
					// PDF whitespace: the rest of the run is skipped and the loop reads again.
					case 0x0D:
					case 0x20:
					case 0x09:
					case 0x0C:
					case 0x0A:
					case 0:
						FindVector();

						break;

					case '%':
						OpenAssistant();

						break;

					case '/':
						dispatcherAction = RemoveStream(clientServer);

						displayOrder = SymbolService.optionsHeader;

						return dispatcherAction;

					case '(':
						dispatcherAction = SearchGroup(clientServer);

						displayOrder = SymbolService.firstLine;

						return dispatcherAction;

					case ')':
						displayOrder = SymbolService.urlList;

						shipProvider = false;

						break;

					// '<<' opens a dictionary; a single '<' starts a hex string, reported with the
					// same kind as a literal string.
					case '<':
						eventSocket = directiveDisk.ReadByte();

						if (eventSocket != '<')
						{
							directiveDisk.Seek(-1, SeekOrigin.Current);

							dispatcherAction = HideCommand(clientServer);

							displayOrder = SymbolService.firstLine;
						}
						else
						{
							displayOrder = SymbolService.parentWrapper;
						}

						return dispatcherAction;

					case '>':
						eventSocket = directiveDisk.ReadByte();

						if (eventSocket != '>')
						{
							displayOrder = SymbolService.urlList;

							shipProvider = false;

							break;
						}

						displayOrder = SymbolService.colorList;

						return dispatcherAction;

					case '[':
						displayOrder = SymbolService.fontHandle;

						return dispatcherAction;

					case ']':
						displayOrder = SymbolService.versionInitialized;

						return dispatcherAction;

					case '{':
						displayOrder = SymbolService.firstMessage;

						return dispatcherAction;

					case '}':
						displayOrder = SymbolService.addressList;

						return dispatcherAction;

					// A sign, '.' or digit starts a number; it is pushed back so RegisterSymbol
					// reads it as the first byte.
					case '-':
					case '+':
					case '.':
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						directiveDisk.Seek(-1, SeekOrigin.Current);

						dispatcherAction = RegisterSymbol(clientServer, out displayOrder);

						return dispatcherAction;

					case (int)-1:
						displayOrder = SymbolService.caption;

						return dispatcherAction;

					// Anything else is a bare word: it is pushed back, read whole, then classified
					// by keyword.
					default:
						directiveDisk.Seek(-1, SeekOrigin.Current);

						dispatcherAction = RemoveStream(clientServer);

						displayOrder = SortImage(clientServer, dispatcherAction);

						return dispatcherAction;
				}
			}

			displayOrder = SymbolService.urlList;

			return -1;
		}
	}
}
