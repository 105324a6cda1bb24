/*
 * Parses tokens from a shared tokenizer into PdfCos object trees: arrays, dictionaries, single
 * values and whole indirect objects with an optional stream body. Every method pulls tokens
 * through keywordsCollection.Detach, which fills the caller's byte buffer and returns the token's
 * byte count, or a negative value on failure. FormatConfig and ChangeIcon call each other (through
 * EditNetwork) for nested arrays and dictionaries, and any null result is passed straight up as a
 * parse failure. ExitImage is the outermost entry; after the tokens it reads raw bytes from
 * uriHeader directly, so it depends on the tokenizer having left the stream at the right place.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Security;
namespace MivaFen.Win
{
	internal class MemoryListAddinService
	{
		/// <summary>
		/// The stream the tokenizer is built on. ExitImage and ExtractDrive also read raw bytes
		/// from it directly.
		/// </summary>
		private PdfStream uriHeader;
		/// <summary>
		/// The token source shared by every parse method. Each Detach call moves it forward, so the
		/// calls must stay in order.
		/// </summary>
		private ActivatorDictionaryAddinService keywordsCollection;
		/// <summary>
		/// Handler that the token bytes of nextValues and stream bodies pass through. It defaults
		/// to a DatabaseResolverAddinService and can be replaced through ConnectPane.
		/// </summary>
		private PdfSecurityHandler versionToken;
		internal MemoryListAddinService(PdfStream uriHeader)
		{
			this.uriHeader = uriHeader;
			keywordsCollection = new ActivatorDictionaryAddinService(uriHeader);
			versionToken = new DatabaseResolverAddinService();
		}
		internal PdfStream DisconnectForm
		{
			get { return uriHeader; }
		}

		internal ActivatorDictionaryAddinService AddAddin
		{
			get { return keywordsCollection; }
		}
		/// <summary>
		/// Replacing the handler affects only later parses, because each method reads
		/// this.versionToken at the moment it uses it.
		/// </summary>
		internal PdfSecurityHandler ConnectPane
		{
			get { return versionToken; }
			set { versionToken = value; }
		}
		/// <summary>
		/// Reads array elements until the closing token (currentHandler kind). Two consecutive
		/// integer tokens are held back, because a following versionToken token turns the pair into
		/// one TextFileTableAddinService instead of two numbers; keywordsCollection and
		/// versionToken are the numbers handed to ListPage. Example trace: tokens 5, 0,
		/// versionToken give one (5,0) entry, while 1, 2, 3 give entry 1 and leave 2 and 3 pending.
		/// </summary>
		internal PdfCosArray FormatConfig(byte[] uriHeader, long keywordsCollection, int versionToken)
		{
			int lastKeywords = 0;
			int currentButton = 0;
			// Counts the pending integers, always 0, 1 or 2; the first is held in lastKeywords and
			// the second in currentButton.
			int grandParent = 0;
			PaneProviderAddinService currentWindow;
			int result = 0;
			PdfCosArray currentHandler = new PdfCosArray();
			while (true)
			{
				result = this.keywordsCollection.Detach(uriHeader, out currentWindow);
				if (result < 0)
					return null;
				// Any token other than an integer or versionToken flushes the pending integers as
				// plain numbers first. This includes the closing token, so trailing integers still
				// reach the array.
				switch (currentWindow)
				{
					case PaneProviderAddinService.uriHeader:
					case PaneProviderAddinService.versionToken:
						// don't do anything
						break;
					default:
						if (grandParent > 0)
							currentHandler.Add(QueueSetAddinService.EditPlugin(lastKeywords));
						if (grandParent > 1)
							currentHandler.Add(QueueSetAddinService.EditPlugin(currentButton));
						grandParent = 0;
						break;
				}
				// A third integer in a row means the oldest pending one cannot be part of a pair.
				// It is emitted, and the second moves into its slot so the new one can become the
				// pair's second half.
				if (currentWindow == PaneProviderAddinService.uriHeader && grandParent == 2)
				{
					currentHandler.Add(QueueSetAddinService.EditPlugin(lastKeywords));
					lastKeywords = currentButton;
					grandParent--;
				}
				switch (currentWindow)
				{
					case PaneProviderAddinService.namesInstance:
					case PaneProviderAddinService.currentName:
					case PaneProviderAddinService.parentOutput:
					case PaneProviderAddinService.lastKeywords:
					case PaneProviderAddinService.currentId:
					case PaneProviderAddinService.nextSession:
						return null;
					case PaneProviderAddinService.currentHandler:
						currentHandler.HideRegistry = false;
						return currentHandler;
					case PaneProviderAddinService.uriHeader:
						// Parses the integer from the token's bytes in the buffer. Grows the
						// pending count only, and emits nothing yet.
						if (grandParent == 0)
							lastKeywords = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, result);
						if (grandParent == 1)
							currentButton = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, result);
						grandParent++;
						continue;
					// This token is valid only right after two pending integers; anywhere else the
					// whole array fails.
					case PaneProviderAddinService.versionToken:
						if (grandParent != 2)
							return null;
						currentHandler.Add(new TextFileTableAddinService(lastKeywords, currentButton));
						grandParent = 0;
						continue;
					// A nested array recurses with the same numbers, and its failure aborts the
					// outer array too.
					case PaneProviderAddinService.pathInitialized:
						PdfCosArray syncQueue = FormatConfig(uriHeader, keywordsCollection, versionToken);
						if (syncQueue == null)
							return null;
						currentHandler.Add(syncQueue);
						continue;
					case PaneProviderAddinService.timerCount:
						PdfCosDictionary currentNetwork = EditNetwork(uriHeader, keywordsCollection, versionToken);
						if (currentNetwork == null)
							return null;
						currentHandler.Add(currentNetwork);
						continue;
					case PaneProviderAddinService.syncObjectAvailable:
						// Name tokens get the string from VectorSiteAddinService.EditPlugin(340)
						// put in front of their text before lookup. Keys in ChangeIcon and the
						// values in the other methods are built the same way.
						currentHandler.Add(PdfNames.GetMatchingName(VectorSiteAddinService.EditPlugin(340) + AddinEventArgsAddinService.UnregisterCondition.Unregister(uriHeader, 0, result)));
						continue;
					case PaneProviderAddinService.keywordsCollection:
						currentHandler.Add(QueueSetAddinService.EditPlugin(DomainTokenAddinService.DisconnectForm(uriHeader, 0, result)));
						continue;
					case PaneProviderAddinService.nextValues:
						// The token is copied out at exactly its own length, because the shared
						// buffer is refilled by the next Detach and may be longer than the token.
						// The raw bytes returned by ListPage are kept as BinaryValue next to the
						// text form.
						byte[] uriHeader2 = new byte[result];
						System.Array.Copy(uriHeader, uriHeader2, result);
						uriHeader2 = this.versionToken.ListPage(uriHeader2, (int)keywordsCollection, versionToken);
						PdfCosString currentCaption = new PdfCosString(DomainTokenAddinService.EditPlugin(uriHeader2, 0, uriHeader2.Length));
						currentCaption.BinaryValue = uriHeader2;
						currentHandler.Add(currentCaption);
						continue;
					case PaneProviderAddinService.dataHeader:
						currentHandler.Add(new PdfCosBoolean(true));
						continue;
					case PaneProviderAddinService.currentCaption:
						currentHandler.Add(new PdfCosBoolean(false));
						continue;
					case PaneProviderAddinService.variableEnabled:
						currentHandler.Add(PdfCosNull.UnregisterBuilder);
						continue;
					default:
						return null;
				}
			}
		}
		/// <summary>
		/// Wraps ChangeIcon's entries in a PdfCosDictionary. It is called where the dictionary-open
		/// token has already been taken.
		/// </summary>
		internal PdfCosDictionary EditNetwork(byte[] uriHeader, long keywordsCollection, int versionToken)
		{
			Dictionary<PdfCosName, PdfCosObject> dataHeader = ChangeIcon(uriHeader, keywordsCollection, versionToken);
			PdfCosDictionary currentCaption = new PdfCosDictionary(dataHeader);
			return currentCaption;
		}
		/// <summary>
		/// Reads key/value pairs until a lastKeywords token, or a two-byte token holding 0x49 0x44,
		/// ends the dictionary. A key is always a syncObjectAvailable token; its value may be a
		/// nested array or dictionary, a scalar, or two integers followed by versionToken. A
		/// repeated key replaces the earlier value, because entries are stored with the indexer.
		/// </summary>
		internal Dictionary<PdfCosName, PdfCosObject> ChangeIcon(byte[] uriHeader, long keywordsCollection, int versionToken)
		{
			PaneProviderAddinService variableEnabled;
			string currentBranch = null;
			PdfCosObject currentValues;
			int result = 0;
			int lastKeywords = 0;
			int currentResource = 0;
			bool nextQueue = true;
			Dictionary<PdfCosName, PdfCosObject> uriCondition = new Dictionary<PdfCosName, PdfCosObject>();
			while (true)
			{
				result = this.keywordsCollection.Detach(uriHeader, out variableEnabled);
				if (result < 0)
				{
					return null;
				}
				// nextQueue is set again only after the integer lookahead below. In that case the
				// token already read is checked as the next key, and no new Detach is made.
				nextQueue = true;
				while (nextQueue)
				{
					nextQueue = false;
					if (variableEnabled == PaneProviderAddinService.lastKeywords)
					{
						return uriCondition;
					}
					if (variableEnabled == PaneProviderAddinService.containerHandle && result == 2 && uriHeader[0] == 0x49 && uriHeader[1] == 0x44)
						return uriCondition;
					// Any token other than a terminator or a key makes the whole dictionary fail.
					if (variableEnabled != PaneProviderAddinService.syncObjectAvailable)
						return null;

					currentBranch = AddinEventArgsAddinService.UnregisterCondition.Unregister(uriHeader, 0, result);
					result = this.keywordsCollection.Detach(uriHeader, out variableEnabled);
					if (result < 0)
					{
						return null;
					}
					switch (variableEnabled)
					{
						case PaneProviderAddinService.pathInitialized:
							currentValues = this.FormatConfig(uriHeader, keywordsCollection, versionToken);
							if (currentValues == null)
							{
								return null;
							}
							break;
						case PaneProviderAddinService.timerCount:
							currentValues = this.EditNetwork(uriHeader, keywordsCollection, versionToken);
							if (currentValues == null)
							{
								return null;
							}
							break;
						case PaneProviderAddinService.syncObjectAvailable:
							currentValues = PdfNames.GetMatchingName(VectorSiteAddinService.EditPlugin(340) + AddinEventArgsAddinService.UnregisterCondition.Unregister(uriHeader, 0, result));
							break;
						case PaneProviderAddinService.keywordsCollection:
							currentValues = QueueSetAddinService.EditPlugin(DomainTokenAddinService.DisconnectForm(uriHeader, 0, result));
							break;
						case PaneProviderAddinService.nextValues:
							byte[] uriHeader2 = new byte[result];
							System.Array.Copy(uriHeader, uriHeader2, result);
							uriHeader2 = this.versionToken.ListPage(uriHeader2, (int)keywordsCollection, versionToken);
							currentValues = new PdfCosString(DomainTokenAddinService.EditPlugin(uriHeader2, 0, uriHeader2.Length));
							(currentValues as PdfCosString).BinaryValue = uriHeader2;
							break;
						case PaneProviderAddinService.dataHeader:
							currentValues = new PdfCosBoolean(true);
							break;
						case PaneProviderAddinService.currentCaption:
							currentValues = new PdfCosBoolean(false);
							break;
						case PaneProviderAddinService.variableEnabled:
							currentValues = PdfCosNull.UnregisterBuilder;
							break;
						// A bare integer is ambiguous until the next token is seen. One token is
						// read ahead to decide between a plain number and a two-integer pair.
						case PaneProviderAddinService.uriHeader:
							lastKeywords = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, result);
							result = this.keywordsCollection.Detach(uriHeader, out variableEnabled);
							if (result < 0)
								return null;
							// The lookahead token is an end token or the next key, so the integer
							// is stored as the value. The inner loop then runs again with that
							// token, and continue skips the normal store below.
							if ((variableEnabled == PaneProviderAddinService.lastKeywords) ||
								(variableEnabled == PaneProviderAddinService.syncObjectAvailable) ||
								(variableEnabled == PaneProviderAddinService.containerHandle && result == 2 && uriHeader[0] == 0x49 && uriHeader[1] == 0x44))
							{
								PdfCosName currentCaption2 = PdfNames.GetMatchingName(VectorSiteAddinService.EditPlugin(340) + currentBranch);
								uriCondition[currentCaption2] = QueueSetAddinService.EditPlugin(lastKeywords);
								nextQueue = true;
								continue;
							}

							// Only the exact sequence integer, integer, versionToken forms a pair;
							// any other token after the first integer fails the parse.
							if (variableEnabled == PaneProviderAddinService.uriHeader)
							{
								currentResource = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, result);
								result = this.keywordsCollection.Detach(uriHeader, out variableEnabled);
								if (result < 0)
									return null;
								if (variableEnabled == PaneProviderAddinService.versionToken)
								{
									currentValues = new TextFileTableAddinService(lastKeywords, currentResource);
									break;
								}
							}
							return null;
						default:
							return null;
					}
					// The shared store path for every value that breaks out of the switch. The key
					// text is cleared so it cannot leak into the next pair.
					PdfCosName currentCaption3 = PdfNames.GetMatchingName(VectorSiteAddinService.EditPlugin(340) + currentBranch);
					uriCondition[currentCaption3] = currentValues;
					currentBranch = null;
					currentValues = null;
				}

			}
		}
		/// <summary>
		/// Parses one value from the next token. Nested arrays and dictionaries get 0 for both
		/// ListPage numbers, and string tokens here skip ListPage. A dictionary becomes a
		/// PdfCosDictionaryContainer whose DeleteStore is set to keywordsCollection.
		/// </summary>
		internal PdfCosObject Unregister(byte[] uriHeader, int keywordsCollection)
		{
			PaneProviderAddinService variableEnabled;
			PdfCosObject currentValues = null;
			int result = this.keywordsCollection.Detach(uriHeader, out variableEnabled);
			if (result < 0)
				return null;
			switch (variableEnabled)
			{
				case PaneProviderAddinService.pathInitialized:
					currentValues = this.FormatConfig(uriHeader, 0, 0);
					if (currentValues == null)
						return null;
					break;
				case PaneProviderAddinService.timerCount:
					Dictionary<PdfCosName, PdfCosObject> currentCaption = this.ChangeIcon(uriHeader, 0, 0);
					if (currentCaption == null)
						return null;
					currentValues = new PdfCosDictionaryContainer(currentCaption);
					(currentValues as PdfCosDictionaryContainer).DeleteStore = keywordsCollection;
					break;
				case PaneProviderAddinService.syncObjectAvailable:
					currentValues = PdfNames.GetMatchingName(VectorSiteAddinService.EditPlugin(340) + AddinEventArgsAddinService.UnregisterCondition.Unregister(uriHeader, 0, result));
					break;
				case PaneProviderAddinService.uriHeader:
				case PaneProviderAddinService.keywordsCollection:
					// Both integer token kinds give the same numeric object here, with no
					// lookahead for pairs.
					currentValues = QueueSetAddinService.EditPlugin(DomainTokenAddinService.DisconnectForm(uriHeader, 0, result));
					break;
				case PaneProviderAddinService.nextValues:
					currentValues = new PdfCosString(DomainTokenAddinService.EditPlugin(uriHeader, 0, result));
					break;
				case PaneProviderAddinService.dataHeader:
					currentValues = new PdfCosBoolean(true);
					break;
				case PaneProviderAddinService.currentCaption:
					currentValues = new PdfCosBoolean(false);
					break;
				case PaneProviderAddinService.variableEnabled:
					currentValues = new PdfCosNull();
					break;
				default:
					return null;
			}
			return currentValues;
		}
		/// <summary>
		/// Parses integer, integer, a currentName token, then one value, and finally an end token
		/// or a currentOutput token. The two integers (currentStamp, endToken) become the numbers
		/// for ListPage and are written onto any dictionary result. With currentOutput, the
		/// dictionary turns into a stream whose body starts at the current stream position.
		/// </summary>
		internal PdfCosObject ExitImage(byte[] uriHeader)
		{
			PdfCosObject uriResource = null;
			long currentStamp = 0;
			int endToken = 0;
			long currentLog = 0;
			PaneProviderAddinService currentTaskbar;
			TreeNodeLoaderAddinService currentRequest = null;
			int result = keywordsCollection.Detach(uriHeader, out currentTaskbar);
			if (result < 0)
				return null;
			if (currentTaskbar != PaneProviderAddinService.uriHeader)
				return null;
			currentStamp = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, result);

			result = keywordsCollection.Detach(uriHeader, out currentTaskbar);
			if (result < 0)
				return null;
			if (currentTaskbar != PaneProviderAddinService.uriHeader)
				return null;
			endToken = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, result);

			result = keywordsCollection.Detach(uriHeader, out currentTaskbar);
			if (result < 0)
				return null;
			if (currentTaskbar != PaneProviderAddinService.currentName)
				return null;

			result = keywordsCollection.Detach(uriHeader, out currentTaskbar);
			if (result < 0)
				return null;
			// Set when the integer lookahead, or a bare parentOutput value, has already used up
			// the token that follows the value, so the read below must be skipped.
			bool currentWindow = false;
			switch (currentTaskbar)
			{
				case PaneProviderAddinService.pathInitialized:
					uriResource = this.FormatConfig(uriHeader, currentStamp, endToken);
					if (uriResource == null)
						return null;
					break;
				case PaneProviderAddinService.timerCount:
					uriResource = this.EditNetwork(uriHeader, currentStamp, endToken);
					if (uriResource == null)
						return null;
					break;
				case PaneProviderAddinService.syncObjectAvailable:
					uriResource = PdfNames.GetMatchingName(VectorSiteAddinService.EditPlugin(340) + AddinEventArgsAddinService.UnregisterCondition.Unregister(uriHeader, 0, result));
					break;
				case PaneProviderAddinService.keywordsCollection:
					uriResource = QueueSetAddinService.EditPlugin(DomainTokenAddinService.DisconnectForm(uriHeader, 0, result));
					break;
				case PaneProviderAddinService.nextValues:
					byte[] uriHeader2 = new byte[result];
					System.Array.Copy(uriHeader, uriHeader2, result);
					uriHeader2 = this.versionToken.ListPage(uriHeader2, (int)currentStamp, endToken);
					uriResource = new PdfCosString(DomainTokenAddinService.EditPlugin(uriHeader2, 0, uriHeader2.Length));
					break;
				case PaneProviderAddinService.dataHeader:
					uriResource = new PdfCosBoolean(true);
					break;
				case PaneProviderAddinService.currentCaption:
					uriResource = new PdfCosBoolean(false);
					break;
				case PaneProviderAddinService.variableEnabled:
					uriResource = PdfCosNull.UnregisterBuilder;
					break;
				case PaneProviderAddinService.uriHeader:
					int lastKeywords = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, result);
					result = keywordsCollection.Detach(uriHeader, out currentTaskbar);
					if (result < 0)
						return null;
					// Either allowed follow-up token shows that the integer stands alone. That
					// token is kept in currentTaskbar for the checks after the switch.
					if (currentTaskbar == PaneProviderAddinService.currentOutput || currentTaskbar == PaneProviderAddinService.parentOutput)
					{
						uriResource = QueueSetAddinService.EditPlugin(lastKeywords);
						currentWindow = true;
						break;
					}
					if (currentTaskbar == PaneProviderAddinService.uriHeader)
					{
						int parentClass = (int)DomainTokenAddinService.DisconnectForm(uriHeader, 0, result);
						result = keywordsCollection.Detach(uriHeader, out currentTaskbar);
						if (result < 0)
							return null;
						if (currentTaskbar == PaneProviderAddinService.versionToken)
						{
							uriResource = new TextFileTableAddinService(lastKeywords, parentClass);
							break;
						}
					}
					return null;
				case PaneProviderAddinService.parentOutput:
					uriResource = PdfCosNull.UnregisterBuilder;
					currentWindow = true;
					break;
				default:
					return null;
			}
			if (!currentWindow)
			{
				result = keywordsCollection.Detach(uriHeader, out currentTaskbar);
				if (result < 0)
					return null;
			}
			// One optional CR/LF is skipped after spaces, so the body begins at its first data
			// byte. A lone LF is already used up by the space-skipping ReadByte, because that loop
			// reads one byte past the last space.
			if (currentTaskbar == PaneProviderAddinService.currentOutput)
			{
				int currentRecord = this.uriHeader.ReadByte();
				while (currentRecord == ' ')
				{
					currentRecord = this.uriHeader.ReadByte();
				}
				if (currentRecord == '\r')
				{
					currentRecord = this.uriHeader.Peek();
					if (currentRecord == '\n')
					{
						currentRecord = this.uriHeader.ReadByte();
					}
				}
				currentLog = this.uriHeader.Position;
				// Looks up the body length in the dictionary, with -1 when it is missing. For a
				// negative length no body is read, but the stream offset is still recorded.
				int currentMail = (uriResource as PdfCosDictionary).EditCommand(VectorSiteAddinService.EditPlugin(112525), -1);
				if (currentMail >= 0)
				{
					currentRequest = this.ExtractDrive(currentMail, (int)currentStamp, endToken, versionToken, uriHeader);
				}
			}
			else if (currentTaskbar == PaneProviderAddinService.parentOutput)
			{
				currentLog = 0;
			}
			else
			{
				currentLog = 0;
			}
			// currentLog is non-zero only on the currentOutput path, so only that path makes a
			// stream object.
			if (uriResource.Type == PdfCosObjectType.Dictionary)
			{
				PdfCosDictionary currentData = null;
				if (currentLog > 0)
				{
					currentData = (uriResource as PdfCosDictionary).ProcessQueue();
					(currentData as PdfCosStream).InternalStream = currentRequest;
					(currentData as PdfCosStream).AttachWindow = currentLog;
				}
				else
				{
					currentData = (uriResource as PdfCosDictionary).SortMethod();
				}
				// Every dictionary result carries the object's two leading integers.
				currentData.DeleteStore = currentStamp;
				currentData.ReplaceAspect = endToken;
				uriResource = currentData;
			}
			return uriResource;
		}
		/// <summary>
		/// Copies uriHeader bytes from the shared stream into a new buffer object. The
		/// currentCaption array is reused as the chunk buffer, so its old contents are overwritten.
		/// Example trace: length 10000 with a 4096-byte buffer reads 4096, 4096 and then 1808.
		/// </summary>
		internal TreeNodeLoaderAddinService ExtractDrive(int uriHeader, int keywordsCollection, int versionToken, PdfSecurityHandler dataHeader, byte[] currentCaption)
		{
			int keywordsCollection2 = 0;
			int currentButton = 0;
			TreeNodeLoaderAddinService versionToken2 = new TreeNodeLoaderAddinService();
			do
			{
				keywordsCollection2 = currentCaption.Length < uriHeader ? currentCaption.Length : uriHeader;
				currentButton = this.uriHeader.Read(currentCaption, 0, keywordsCollection2);
				versionToken2.Write(currentCaption, 0, currentButton);
				uriHeader -= currentButton;
			}
			while (uriHeader > 0 && keywordsCollection2 == currentButton);
			// Rewound so ListPage reads the body from its start. The `as` cast gives null if
			// ListPage returns some other stream type.
			versionToken2.Position = 0;
			versionToken2 = dataHeader.ListPage(versionToken2, keywordsCollection, versionToken) as TreeNodeLoaderAddinService;
			return versionToken2;
		}
	}
}
