/*
 * Picks one of several static name tables by a name and uses it to turn single-byte character
 * codes into per-code data. ExitIcon and NavigateConnection both drop the name's first character
 * and pass it through ResolveStub, which returns the first entry of the matching lineHandle row or
 * a fixed default. That result chooses a pair of static tables: a name-to-index dictionary plus an
 * array indexed by that index. ExitIcon keeps the dictionary and byte-array pair on the instance
 * for EnableBitmap and sets up one WinAnsi encoding record. NavigateConnection returns the
 * int-array values as triples for 256 codes.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
namespace MivaFen.Render.Win
{
	internal partial class ConnectionStack : AddinToken
	{
		/// <summary>
		/// Fills the static generatorLength dictionary, one of the name-to-index tables that
		/// ExitIcon and NavigateConnection can select. The mapped values run from 0 to 222 and are
		/// used as positions into the array paired with it (lastUrl or namesMap). It must have run
		/// before either method chooses this branch. Otherwise the branch picks a null dictionary,
		/// and the later TryGetValue call throws.
		/// </summary>
		private static void ViewDrive()
		{
			// The dictionary is replaced rather than cleared, so calling this again discards any
			// earlier contents.
			generatorLength = new Dictionary<string, int>();
			generatorLength[PathAttribute.UpdateGroup(30069)] = 0;
			generatorLength[PathAttribute.UpdateGroup(30080)] = 1;
			generatorLength[PathAttribute.UpdateGroup(30093)] = 2;
			generatorLength[PathAttribute.UpdateGroup(30110)] = 3;
			generatorLength[PathAttribute.UpdateGroup(30131)] = 4;
			generatorLength[PathAttribute.UpdateGroup(30144)] = 5;
			generatorLength[PathAttribute.UpdateGroup(30159)] = 6;
			generatorLength[PathAttribute.UpdateGroup(30954)] = 7;
			generatorLength[PathAttribute.UpdateGroup(30199)] = 8;
			generatorLength[PathAttribute.UpdateGroup(30218)] = 9;
			generatorLength[PathAttribute.UpdateGroup(30239)] = 10;
			generatorLength[PathAttribute.UpdateGroup(30256)] = 11;
			generatorLength[PathAttribute.UpdateGroup(30265)] = 12;
			generatorLength[PathAttribute.UpdateGroup(30276)] = 13;
			generatorLength[PathAttribute.UpdateGroup(30289)] = 14;
			generatorLength[PathAttribute.UpdateGroup(30302)] = 15;
			generatorLength[PathAttribute.UpdateGroup(30313)] = 16;
			generatorLength[PathAttribute.UpdateGroup(30322)] = 17;
			generatorLength[PathAttribute.UpdateGroup(30329)] = 18;
			generatorLength[PathAttribute.UpdateGroup(30336)] = 19;
			generatorLength[PathAttribute.UpdateGroup(30347)] = 20;
			generatorLength[PathAttribute.UpdateGroup(30356)] = 21;
			generatorLength[PathAttribute.UpdateGroup(30365)] = 22;
			generatorLength[PathAttribute.UpdateGroup(30372)] = 23;
			generatorLength[PathAttribute.UpdateGroup(30383)] = 24;
			generatorLength[PathAttribute.UpdateGroup(30394)] = 25;
			generatorLength[PathAttribute.UpdateGroup(30403)] = 26;
			generatorLength[PathAttribute.UpdateGroup(30414)] = 27;
			generatorLength[PathAttribute.UpdateGroup(30433)] = 28;
			generatorLength[PathAttribute.UpdateGroup(30442)] = 29;
			generatorLength[PathAttribute.UpdateGroup(30453)] = 30;
			generatorLength[PathAttribute.UpdateGroup(30468)] = 31;
			generatorLength[PathAttribute.UpdateGroup(30485)] = 32;
			generatorLength[PathAttribute.UpdateGroup(30490)] = 33;
			generatorLength[PathAttribute.UpdateGroup(30493)] = 34;
			generatorLength[PathAttribute.UpdateGroup(30496)] = 35;
			generatorLength[PathAttribute.UpdateGroup(30499)] = 36;
			generatorLength[PathAttribute.UpdateGroup(30502)] = 37;
			generatorLength[PathAttribute.UpdateGroup(30505)] = 38;
			generatorLength[PathAttribute.UpdateGroup(30508)] = 39;
			generatorLength[PathAttribute.UpdateGroup(30511)] = 40;
			generatorLength[PathAttribute.UpdateGroup(30514)] = 41;
			generatorLength[PathAttribute.UpdateGroup(30517)] = 42;
			generatorLength[PathAttribute.UpdateGroup(30520)] = 43;
			generatorLength[PathAttribute.UpdateGroup(30523)] = 44;
			generatorLength[PathAttribute.UpdateGroup(30526)] = 45;
			generatorLength[PathAttribute.UpdateGroup(30529)] = 46;
			generatorLength[PathAttribute.UpdateGroup(30532)] = 47;
			generatorLength[PathAttribute.UpdateGroup(30535)] = 48;
			generatorLength[PathAttribute.UpdateGroup(30538)] = 49;
			generatorLength[PathAttribute.UpdateGroup(30541)] = 50;
			generatorLength[PathAttribute.UpdateGroup(30544)] = 51;
			generatorLength[PathAttribute.UpdateGroup(30547)] = 52;
			generatorLength[PathAttribute.UpdateGroup(30550)] = 53;
			generatorLength[PathAttribute.UpdateGroup(30553)] = 54;
			generatorLength[PathAttribute.UpdateGroup(30556)] = 55;
			generatorLength[PathAttribute.UpdateGroup(30559)] = 56;
			generatorLength[PathAttribute.UpdateGroup(30562)] = 57;
			generatorLength[PathAttribute.UpdateGroup(30565)] = 58;
			generatorLength[PathAttribute.UpdateGroup(30568)] = 59;
			generatorLength[PathAttribute.UpdateGroup(30591)] = 60;
			generatorLength[PathAttribute.UpdateGroup(30610)] = 61;
			generatorLength[PathAttribute.UpdateGroup(30635)] = 62;
			generatorLength[PathAttribute.UpdateGroup(30658)] = 63;
			generatorLength[PathAttribute.UpdateGroup(31376)] = 64;
			generatorLength[PathAttribute.UpdateGroup(30698)] = 65;
			generatorLength[PathAttribute.UpdateGroup(30701)] = 66;
			generatorLength[PathAttribute.UpdateGroup(30704)] = 67;
			generatorLength[PathAttribute.UpdateGroup(28812)] = 68;
			generatorLength[PathAttribute.UpdateGroup(30707)] = 69;
			generatorLength[PathAttribute.UpdateGroup(30710)] = 70;
			generatorLength[PathAttribute.UpdateGroup(29210)] = 71;
			generatorLength[PathAttribute.UpdateGroup(30713)] = 72;
			generatorLength[PathAttribute.UpdateGroup(30716)] = 73;
			generatorLength[PathAttribute.UpdateGroup(30719)] = 74;
			generatorLength[PathAttribute.UpdateGroup(30722)] = 75;
			generatorLength[PathAttribute.UpdateGroup(30725)] = 76;
			generatorLength[PathAttribute.UpdateGroup(30728)] = 77;
			generatorLength[PathAttribute.UpdateGroup(30731)] = 78;
			generatorLength[PathAttribute.UpdateGroup(30734)] = 79;
			generatorLength[PathAttribute.UpdateGroup(30737)] = 80;
			generatorLength[PathAttribute.UpdateGroup(30740)] = 81;
			generatorLength[PathAttribute.UpdateGroup(30743)] = 82;
			generatorLength[PathAttribute.UpdateGroup(30746)] = 83;
			generatorLength[PathAttribute.UpdateGroup(30749)] = 84;
			generatorLength[PathAttribute.UpdateGroup(30752)] = 85;
			generatorLength[PathAttribute.UpdateGroup(30755)] = 86;
			generatorLength[PathAttribute.UpdateGroup(30758)] = 87;
			generatorLength[PathAttribute.UpdateGroup(30761)] = 88;
			generatorLength[PathAttribute.UpdateGroup(30764)] = 89;
			generatorLength[PathAttribute.UpdateGroup(30767)] = 90;
			generatorLength[PathAttribute.UpdateGroup(30770)] = 91;
			generatorLength[PathAttribute.UpdateGroup(30789)] = 92;
			generatorLength[PathAttribute.UpdateGroup(30796)] = 93;
			generatorLength[PathAttribute.UpdateGroup(30817)] = 94;
			generatorLength[PathAttribute.UpdateGroup(31188)] = 95;
			generatorLength[PathAttribute.UpdateGroup(37162)] = 96;
			// A dictionary indexer assignment replaces the value instead of throwing on a repeated
			// key. When the same argument occurs more than once, as 31188 does here, the key keeps
			// the index from its last assignment; for 31188 that is 125.
			generatorLength[PathAttribute.UpdateGroup(31188)] = 97;
			generatorLength[PathAttribute.UpdateGroup(31201)] = 98;
			generatorLength[PathAttribute.UpdateGroup(30909)] = 99;
			generatorLength[PathAttribute.UpdateGroup(31230)] = 100;
			generatorLength[PathAttribute.UpdateGroup(31311)] = 101;
			generatorLength[PathAttribute.UpdateGroup(31108)] = 102;
			generatorLength[PathAttribute.UpdateGroup(31121)] = 103;
			generatorLength[PathAttribute.UpdateGroup(31398)] = 104;
			generatorLength[PathAttribute.UpdateGroup(31328)] = 105;
			generatorLength[PathAttribute.UpdateGroup(32422)] = 106;
			generatorLength[PathAttribute.UpdateGroup(31029)] = 107;
			generatorLength[PathAttribute.UpdateGroup(31630)] = 108;
			generatorLength[PathAttribute.UpdateGroup(31188)] = 109;
			generatorLength[PathAttribute.UpdateGroup(32535)] = 110;
			generatorLength[PathAttribute.UpdateGroup(31188)] = 111;
			generatorLength[PathAttribute.UpdateGroup(31188)] = 112;
			generatorLength[PathAttribute.UpdateGroup(30679)] = 113;
			generatorLength[PathAttribute.UpdateGroup(30178)] = 114;
			generatorLength[PathAttribute.UpdateGroup(30977)] = 115;
			generatorLength[PathAttribute.UpdateGroup(31255)] = 116;
			generatorLength[PathAttribute.UpdateGroup(31188)] = 117;
			generatorLength[PathAttribute.UpdateGroup(31095)] = 118;
			generatorLength[PathAttribute.UpdateGroup(31563)] = 119;
			generatorLength[PathAttribute.UpdateGroup(31419)] = 120;
			generatorLength[PathAttribute.UpdateGroup(31783)] = 121;
			generatorLength[PathAttribute.UpdateGroup(32887)] = 122;
			generatorLength[PathAttribute.UpdateGroup(31056)] = 123;
			generatorLength[PathAttribute.UpdateGroup(31708)] = 124;
			generatorLength[PathAttribute.UpdateGroup(31188)] = 125;
			generatorLength[PathAttribute.UpdateGroup(33000)] = 126;
			generatorLength[PathAttribute.UpdateGroup(32516)] = 127;
			generatorLength[PathAttribute.UpdateGroup(30838)] = 128;
			generatorLength[PathAttribute.UpdateGroup(30859)] = 129;
			generatorLength[PathAttribute.UpdateGroup(30868)] = 130;
			generatorLength[PathAttribute.UpdateGroup(30937)] = 131;
			generatorLength[PathAttribute.UpdateGroup(30902)] = 132;
			generatorLength[PathAttribute.UpdateGroup(31888)] = 133;
			generatorLength[PathAttribute.UpdateGroup(30922)] = 134;
			generatorLength[PathAttribute.UpdateGroup(31473)] = 135;
			generatorLength[PathAttribute.UpdateGroup(32064)] = 136;
			generatorLength[PathAttribute.UpdateGroup(31581)] = 137;
			generatorLength[PathAttribute.UpdateGroup(31002)] = 138;
			generatorLength[PathAttribute.UpdateGroup(31757)] = 139;
			// The same replacement applies here: this argument first appeared with index 13, and
			// after this line its key maps to 140.
			generatorLength[PathAttribute.UpdateGroup(30276)] = 140;
			generatorLength[PathAttribute.UpdateGroup(31981)] = 141;
			generatorLength[PathAttribute.UpdateGroup(31430)] = 142;
			generatorLength[PathAttribute.UpdateGroup(31907)] = 143;
			generatorLength[PathAttribute.UpdateGroup(31824)] = 144;
			generatorLength[PathAttribute.UpdateGroup(31958)] = 145;
			generatorLength[PathAttribute.UpdateGroup(32037)] = 146;
			generatorLength[PathAttribute.UpdateGroup(31387)] = 147;
			generatorLength[PathAttribute.UpdateGroup(31778)] = 148;
			generatorLength[PathAttribute.UpdateGroup(31169)] = 149;
			generatorLength[PathAttribute.UpdateGroup(31140)] = 150;
			generatorLength[PathAttribute.UpdateGroup(31499)] = 151;
			generatorLength[PathAttribute.UpdateGroup(31734)] = 152;
			generatorLength[PathAttribute.UpdateGroup(31635)] = 153;
			generatorLength[PathAttribute.UpdateGroup(31282)] = 154;
			generatorLength[PathAttribute.UpdateGroup(31854)] = 155;
			generatorLength[PathAttribute.UpdateGroup(31809)] = 156;
			generatorLength[PathAttribute.UpdateGroup(31931)] = 157;
			generatorLength[PathAttribute.UpdateGroup(31351)] = 158;
			generatorLength[PathAttribute.UpdateGroup(32138)] = 159;
			generatorLength[PathAttribute.UpdateGroup(32083)] = 160;
			generatorLength[PathAttribute.UpdateGroup(32096)] = 161;
			generatorLength[PathAttribute.UpdateGroup(32162)] = 162;
			generatorLength[PathAttribute.UpdateGroup(32119)] = 163;
			generatorLength[PathAttribute.UpdateGroup(32151)] = 164;
			generatorLength[PathAttribute.UpdateGroup(31576)] = 165;
			generatorLength[PathAttribute.UpdateGroup(32175)] = 166;
			generatorLength[PathAttribute.UpdateGroup(32247)] = 167;
			generatorLength[PathAttribute.UpdateGroup(32192)] = 168;
			generatorLength[PathAttribute.UpdateGroup(32205)] = 169;
			generatorLength[PathAttribute.UpdateGroup(32228)] = 170;
			generatorLength[PathAttribute.UpdateGroup(32315)] = 171;
			generatorLength[PathAttribute.UpdateGroup(32260)] = 172;
			generatorLength[PathAttribute.UpdateGroup(32273)] = 173;
			generatorLength[PathAttribute.UpdateGroup(32296)] = 174;
			generatorLength[PathAttribute.UpdateGroup(31802)] = 175;
			generatorLength[PathAttribute.UpdateGroup(32328)] = 176;
			generatorLength[PathAttribute.UpdateGroup(32396)] = 177;
			generatorLength[PathAttribute.UpdateGroup(32341)] = 178;
			generatorLength[PathAttribute.UpdateGroup(32354)] = 179;
			generatorLength[PathAttribute.UpdateGroup(32409)] = 180;
			generatorLength[PathAttribute.UpdateGroup(32377)] = 181;
			generatorLength[PathAttribute.UpdateGroup(32020)] = 182;
			generatorLength[PathAttribute.UpdateGroup(31617)] = 183;
			generatorLength[PathAttribute.UpdateGroup(32490)] = 184;
			generatorLength[PathAttribute.UpdateGroup(32435)] = 185;
			generatorLength[PathAttribute.UpdateGroup(32448)] = 186;
			generatorLength[PathAttribute.UpdateGroup(32471)] = 187;
			generatorLength[PathAttribute.UpdateGroup(32503)] = 188;
			generatorLength[PathAttribute.UpdateGroup(31843)] = 189;
			generatorLength[PathAttribute.UpdateGroup(31713)] = 190;
			generatorLength[PathAttribute.UpdateGroup(32603)] = 191;
			generatorLength[PathAttribute.UpdateGroup(32548)] = 192;
			generatorLength[PathAttribute.UpdateGroup(32561)] = 193;
			generatorLength[PathAttribute.UpdateGroup(32627)] = 194;
			generatorLength[PathAttribute.UpdateGroup(32584)] = 195;
			generatorLength[PathAttribute.UpdateGroup(32616)] = 196;
			generatorLength[PathAttribute.UpdateGroup(31660)] = 197;
			generatorLength[PathAttribute.UpdateGroup(32640)] = 198;
			generatorLength[PathAttribute.UpdateGroup(32712)] = 199;
			generatorLength[PathAttribute.UpdateGroup(32657)] = 200;
			generatorLength[PathAttribute.UpdateGroup(32670)] = 201;
			generatorLength[PathAttribute.UpdateGroup(32693)] = 202;
			generatorLength[PathAttribute.UpdateGroup(32780)] = 203;
			generatorLength[PathAttribute.UpdateGroup(32725)] = 204;
			generatorLength[PathAttribute.UpdateGroup(32738)] = 205;
			generatorLength[PathAttribute.UpdateGroup(32761)] = 206;
			generatorLength[PathAttribute.UpdateGroup(32013)] = 207;
			generatorLength[PathAttribute.UpdateGroup(32793)] = 208;
			generatorLength[PathAttribute.UpdateGroup(32861)] = 209;
			generatorLength[PathAttribute.UpdateGroup(32806)] = 210;
			generatorLength[PathAttribute.UpdateGroup(32819)] = 211;
			generatorLength[PathAttribute.UpdateGroup(32874)] = 212;
			generatorLength[PathAttribute.UpdateGroup(32842)] = 213;
			generatorLength[PathAttribute.UpdateGroup(31875)] = 214;
			generatorLength[PathAttribute.UpdateGroup(31695)] = 215;
			generatorLength[PathAttribute.UpdateGroup(32955)] = 216;
			generatorLength[PathAttribute.UpdateGroup(32900)] = 217;
			generatorLength[PathAttribute.UpdateGroup(32913)] = 218;
			generatorLength[PathAttribute.UpdateGroup(32936)] = 219;
			generatorLength[PathAttribute.UpdateGroup(32968)] = 220;
			generatorLength[PathAttribute.UpdateGroup(31920)] = 221;
			generatorLength[PathAttribute.UpdateGroup(32981)] = 222;
		}

		/// <summary>
		/// Exposes the single-element encoding-record array that ExitIcon builds. It holds whatever
		/// syncObjectAvailable last held, so it reflects the most recent ExitIcon call.
		/// </summary>
		internal override OtfEncodingRecordTable[] RebuildForm
		{
			get
			{
				return this.syncObjectAvailable;
			}
		}

		/// <summary>
		/// Chooses the instance's name dictionary (managerHandle) and its parallel byte-array table
		/// (optionsID) from a name, then installs the encoding record. Each branch assigns the
		/// matching pair, so a name dictionary is never mixed with another table's array. If no
		/// branch matches, the two fields keep their previous values, but the bounding box and
		/// encoding record below are still reset.
		/// </summary>
		internal void ExitIcon(string userDataCollection)
		{
			// Substring(1) drops the first character before resolving. An empty string throws
			// ArgumentOutOfRangeException, a null string throws NullReferenceException, and a
			// one-character name becomes empty. ResolveStub then maps an empty name to the default
			// unless some row of lineHandle contains it.
			userDataCollection = ConnectionStack.ResolveStub(userDataCollection.Substring(1));
			// Whatever name ResolveStub cannot match comes back as this same first-branch value,
			// so unknown names end up with the childCategory/syncObjectSet pair.
			if (userDataCollection == PathAttribute.UpdateGroup(41684))
			{
				this.managerHandle = ConnectionStack.childCategory;
				this.optionsID = ConnectionStack.syncObjectSet;
			}
			else
			{
				if (userDataCollection == PathAttribute.UpdateGroup(41703))
				{
					this.managerHandle = ConnectionStack.colorToken;
					this.optionsID = ConnectionStack.childNames;
				}
				else
				{
					if (userDataCollection == PathAttribute.UpdateGroup(41732))
					{
						this.managerHandle = ConnectionStack.lastName;
						this.optionsID = ConnectionStack.queryPosition;
					}
					else
					{
						if (userDataCollection == PathAttribute.UpdateGroup(41775))
						{
							this.managerHandle = ConnectionStack.nodeList;
							this.optionsID = ConnectionStack.activeFont;
						}
						else
						{
							if (userDataCollection == PathAttribute.UpdateGroup(41810))
							{
								this.managerHandle = ConnectionStack.captionMap;
								this.optionsID = ConnectionStack.parentVariable;
							}
							else
							{
								if (userDataCollection == PathAttribute.UpdateGroup(41825))
								{
									this.managerHandle = ConnectionStack.valuesEnabled;
									this.optionsID = ConnectionStack.lastCaption;
								}
								else
								{
									if (userDataCollection == PathAttribute.UpdateGroup(41850))
									{
										this.managerHandle = ConnectionStack.syncObjectHandle;
										this.optionsID = ConnectionStack.currentVariable;
									}
									else
									{
										if (userDataCollection == PathAttribute.UpdateGroup(41889))
										{
											this.managerHandle = ConnectionStack.generatorLength;
											this.optionsID = ConnectionStack.lastUrl;
										}
										else
										{
											if (userDataCollection == PathAttribute.UpdateGroup(41920))
											{
												this.managerHandle = ConnectionStack.previousUri;
												this.optionsID = ConnectionStack.timerID;
											}
											else
											{
												if (userDataCollection == PathAttribute.UpdateGroup(41943))
												{
													this.managerHandle = ConnectionStack.colorHandle;
													this.optionsID = ConnectionStack.nodeDisposed;
												}
												else
												{
													if (userDataCollection == PathAttribute.UpdateGroup(41964))
													{
														this.managerHandle = ConnectionStack.reasonAvailable;
														this.optionsID = ConnectionStack.log;
													}
													else
													{
														if (userDataCollection == PathAttribute.UpdateGroup(41997))
														{
															this.managerHandle = ConnectionStack.reasonMap;
															this.optionsID = ConnectionStack.keywordsSet;
														}
														else
														{
															// Only this branch and the next one also set
															// AllocateBookmark to 4 and store the matched name
															// in OpenToolbar. The earlier branches leave both
															// properties as they were.
															if (userDataCollection == PathAttribute.UpdateGroup(41249))
															{
																this.managerHandle = ConnectionStack.lastAddress;
																this.optionsID = ConnectionStack.nextValues;
																this.AllocateBookmark = 4;
																this.OpenToolbar = PathAttribute.UpdateGroup(41249);
															}
															else
															{
																if (userDataCollection == PathAttribute.UpdateGroup(41262))
																{
																	this.managerHandle = ConnectionStack.messageSet;
																	this.optionsID = ConnectionStack.propStoreHeader;
																	this.AllocateBookmark = 4;
																	this.OpenToolbar = PathAttribute.UpdateGroup(41262);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// These steps run after the selection whatever name was given: a unit bounding box
			// from (0,0) to (1,1), then a fresh one-element record array.
			this.generatorEnabled = new BoundingBox(0, 0, 1, 1);
			this.syncObjectAvailable = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			// The one record's platform and encoding IDs are fixed as 3 and 1 with WinAnsi as the
			// encoding. The same object is stored both as the array's only element and in rootLog,
			// so a change made through either reference is seen by both.
			otfEncodingRecordTable.PlatformID = 3;
			otfEncodingRecordTable.EncodingID = 1;
			otfEncodingRecordTable.Encoding = PdfFontEncoding.WinAnsiEncoding;
			this.syncObjectAvailable[0] = otfEncodingRecordTable;
			this.rootLog = otfEncodingRecordTable;
		}

		/// <summary>
		/// Replaces five specific input codes with small values and returns all other codes
		/// unchanged. For example, 8216 becomes 145, 8221 becomes 148 and 8211 becomes 150, while
		/// 65 or 9000 is returned as is.
		/// </summary>
		internal override int ViewActivator(int userDataCollection)
		{
			switch (userDataCollection)
			{
				case 8211:
					userDataCollection = 150;
					break;
				case 8216:
					userDataCollection = 145;
					break;
				case 8217:
					userDataCollection = 146;
					break;
				case 8220:
					userDataCollection = 147;
					break;
				case 8221:
					userDataCollection = 148;
					break;
			}
			return userDataCollection;
		}

		/// <summary>
		/// Builds a new LineTree bound to this instance on every call and lets it produce the glyph
		/// from the code and the path. Nothing is cached here between calls.
		/// </summary>
		protected override GlyphDefinition CleanConnection(int userDataCollection, double urlDisposed, ExtensibleGraphicPath valuesAvailable)
		{
			LineTree lineTree = new LineTree(this);
			return lineTree.UpdateGroup(userDataCollection, valuesAvailable);
		}

		/// <summary>
		/// Returns the byte array stored for a code. The code's name comes from currentCategory,
		/// the name gives an index through managerHandle, and the index selects an entry of
		/// optionsID. It relies on ExitIcon having set managerHandle and optionsID.
		/// </summary>
		internal byte[] EnableBitmap(int userDataCollection)
		{
			byte[] result = null;
			// Codes of 256 and above yield null without touching the tables. A negative code is
			// not checked here, so the array access below throws.
			if (userDataCollection >= 256)
			{
				return result;
			}
			string text = null;
			// A code with no name (a null entry) yields null.
			text = this.currentCategory[userDataCollection];
			if (text == null)
			{
				return result;
			}
			int num = 0;
			// A name missing from the selected dictionary also yields null, so the caller gets
			// null for any code without stored data. Example: if currentCategory[65] names a key
			// mapped to 34, the result is optionsID[34].
			if (this.managerHandle.TryGetValue(text, out num))
			{
				result = this.optionsID[num];
			}
			return result;
		}

		/// <summary>
		/// Scans currentCategory from index 0 and returns the first position whose name equals the
		/// argument.
		/// </summary>
		internal override int ChangeControl(string userDataCollection)
		{
			int result = 0;
			for (int i = 0; i < this.currentCategory.Length; i++)
			{
				if (this.currentCategory[i] == userDataCollection)
				{
					result = i;
					break;
				}
			}
			// A name that is not found also returns 0, the same value as a real match at position
			// 0.
			return result;
		}

		/// <summary>
		/// Builds a 768-element array holding a triple (code, code, value) for each code 0 through
		/// 255. The value is read from the int table chosen by name, at the index that the code's
		/// name (from urlDisposed) maps to. urlDisposed must have at least 256 entries, or indexing
		/// throws.
		/// </summary>
		internal static int[] NavigateConnection(string userDataCollection, string[] urlDisposed)
		{
			// Defaults match the first branch, so if no branch below matches, the
			// childCategory/currentQuery pair is used.
			int[] array = ConnectionStack.currentQuery;
			int[] array2 = null;
			Dictionary<string, int> dictionary = ConnectionStack.childCategory;
			// As in ExitIcon, the first character is dropped and the rest is resolved through
			// ResolveStub, so both methods choose the same table pair for the same name.
			userDataCollection = ConnectionStack.ResolveStub(userDataCollection.Substring(1));
			if (userDataCollection == PathAttribute.UpdateGroup(41684))
			{
				array = ConnectionStack.currentQuery;
				dictionary = ConnectionStack.childCategory;
			}
			else
			{
				if (userDataCollection == PathAttribute.UpdateGroup(41703))
				{
					array = ConnectionStack.lockAvailable;
					dictionary = ConnectionStack.colorToken;
				}
				else
				{
					if (userDataCollection == PathAttribute.UpdateGroup(41732))
					{
						array = ConnectionStack.firstPropStore;
						dictionary = ConnectionStack.lastName;
					}
					else
					{
						if (userDataCollection == PathAttribute.UpdateGroup(41775))
						{
							array = ConnectionStack.userDataHandle;
							dictionary = ConnectionStack.nodeList;
						}
						else
						{
							if (userDataCollection == PathAttribute.UpdateGroup(41810))
							{
								array = ConnectionStack.messageEnabled;
								dictionary = ConnectionStack.captionMap;
							}
							else
							{
								if (userDataCollection == PathAttribute.UpdateGroup(41825))
								{
									array = ConnectionStack.generatorCount;
									dictionary = ConnectionStack.valuesEnabled;
								}
								else
								{
									if (userDataCollection == PathAttribute.UpdateGroup(41850))
									{
										array = ConnectionStack.childColor;
										dictionary = ConnectionStack.syncObjectHandle;
									}
									else
									{
										if (userDataCollection == PathAttribute.UpdateGroup(41889))
										{
											array = ConnectionStack.namesMap;
											dictionary = ConnectionStack.generatorLength;
										}
										else
										{
											if (userDataCollection == PathAttribute.UpdateGroup(41920))
											{
												array = ConnectionStack.idHandle;
												dictionary = ConnectionStack.previousUri;
											}
											else
											{
												if (userDataCollection == PathAttribute.UpdateGroup(41943))
												{
													array = ConnectionStack.previousLock;
													dictionary = ConnectionStack.colorHandle;
												}
												else
												{
													if (userDataCollection == PathAttribute.UpdateGroup(41964))
													{
														array = ConnectionStack.addressHeader;
														dictionary = ConnectionStack.reasonAvailable;
													}
													else
													{
														if (userDataCollection == PathAttribute.UpdateGroup(41997))
														{
															array = ConnectionStack.previousFilter;
															dictionary = ConnectionStack.reasonMap;
														}
														else
														{
															if (userDataCollection == PathAttribute.UpdateGroup(41249))
															{
																array = ConnectionStack.timerList;
																dictionary = ConnectionStack.lastAddress;
															}
															else
															{
																if (userDataCollection == PathAttribute.UpdateGroup(41262))
																{
																	array = ConnectionStack.filterAvailable;
																	dictionary = ConnectionStack.messageSet;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			double num = 0.0;
			// If the chosen int table is null, no triples are built and the method returns null.
			if (array != null)
			{
				array2 = new int[768];
				// The value is reset to 0 on each pass, so a code with a null name or an unknown
				// name gets 0 instead of the previous code's value.
				for (int i = 0; i < 256; i++)
				{
					num = 0.0;
					string text = urlDisposed[i];
					if (text != null)
					{
						int num2 = 0;
						if (dictionary.TryGetValue(text, out num2))
						{
							num = (double)array[num2];
						}
					}
					// Triple layout example: code 65 fills positions 195, 196 and 197 with 65, 65
					// and the looked-up value. The value passes through a double, but an int
					// always fits in a double exactly, so the cast back returns it unchanged.
					array2[3 * i] = i;
					array2[3 * i + 1] = i;
					array2[3 * i + 2] = (int)num;
				}
			}
			return array2;
		}

		/// <summary>
		/// Reports whether a name, after normalizing, appears anywhere in lineHandle. The
		/// normalizing optionally removes one leading character and removes every occurrence of one
		/// fixed substring. Unlike ResolveStub, it returns only a yes/no answer and does not apply
		/// the default.
		/// </summary>
		internal static bool DisposeXmlFile(string userDataCollection)
		{
			// Only the first character is removed after the prefix test. That is one character
			// however long the tested prefix is.
			if (userDataCollection.StartsWith(PathAttribute.UpdateGroup(42022)))
			{
				userDataCollection = userDataCollection.Substring(1);
			}
			userDataCollection = userDataCollection.Replace(PathAttribute.UpdateGroup(42025), "");
			// Checks every row and every element of each row, not just the first element of a row.
			for (int i = 0; i < ConnectionStack.lineHandle.Length; i++)
			{
				if (Array.IndexOf<string>(ConnectionStack.lineHandle[i], userDataCollection) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a name to the first element of the first lineHandle row that contains it, ignoring
		/// occurrences of the same fixed substring that DisposeXmlFile removes. When no row
		/// matches, it returns the fixed default name. The input string itself is therefore never
		/// returned, even though result starts out as it.
		/// </summary>
		internal static string ResolveStub(string userDataCollection)
		{
			string result = userDataCollection;
			// Matching uses the stripped name, but the value returned is always taken from the
			// row, so the stripping never reaches the caller.
			userDataCollection = userDataCollection.Replace(PathAttribute.UpdateGroup(42025), "");
			bool flag = false;
			for (int i = 0; i < ConnectionStack.lineHandle.Length; i++)
			{
				if (Array.IndexOf<string>(ConnectionStack.lineHandle[i], userDataCollection) != -1)
				{
					// Rows are searched in order, so if a name appears in more than one row, the
					// earliest row decides.
					result = ConnectionStack.lineHandle[i][0];
					flag = true;
					break;
				}
			}
			// This fallback is why ExitIcon and NavigateConnection always land on some branch's
			// name for a name no row contains.
			if (!flag)
			{
				result = PathAttribute.UpdateGroup(41684);
			}
			return result;
		}
	}
}
