/*
 * Maps single-byte codes to per-code data by way of string names. ExitDialog normalizes an
 * incoming name through ProcessTemplate, picks a matching pair of static tables (a name-to-index
 * dictionary plus an indexed data array), and installs one Windows Unicode BMP cmap record.
 * ChangeStore must run after ExitDialog: it looks up the name stored in nextWrapper for a code,
 * finds that name's index in the chosen dictionary, and returns the matching entry of the chosen
 * array. RegisterIcon makes the same table choice statically and builds a flat triple array
 * covering all 256 codes. ViewServer and ProcessTemplate test and normalize names against the
 * alias groups in namesList, and CheckCondition fills one of the name dictionaries.
 */
using System;
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
	internal partial class MenuConverter : DiskStack
	{
		#region Unicode-to-Adobe conversion

		/// <summary>
		/// Returns the cmap record array that ExitDialog last built; it holds a single record.
		/// </summary>
		internal override OtfEncodingRecordTable[] LoadQueue
		{
			get
			{
				return this.activeManager;
			}
		}

		/// <summary>
		/// The input must have at least one character, because the first character is always
		/// dropped before normalizing; an empty string makes Substring throw and null throws before
		/// that. The remaining text is normalized by ProcessTemplate, which returns either the
		/// first entry of an alias group or a fixed fallback name. That result then picks the
		/// propStorePosition/lastTimer pair that ChangeStore will read. If no branch matches, both
		/// fields keep whatever values they had before the call.
		/// </summary>
		internal void ExitDialog(string rootManager)
		{
            rootManager = ProcessTemplate(rootManager.Substring(1));
            if (rootManager == StreamSet.ExitXmlFile(40721))
			{
				this.propStorePosition = categoryInitialized;
				this.lastTimer = nameAvailable;
			}
			else
            {
                if (rootManager == StreamSet.ExitXmlFile(40740))
				{
					this.propStorePosition = nodeHeader;
					this.lastTimer = nextNode;
				}
				else
                {
                    if (rootManager == StreamSet.ExitXmlFile(40769))
					{
						this.propStorePosition = propStoreHeader;
						this.lastTimer = captionInstance;
					}
					else
					{
                        if (rootManager == StreamSet.ExitXmlFile(40812))
						{
							this.propStorePosition = rootCategory;
							this.lastTimer = variableEnabled;
						}
						else
						{
                            if (rootManager == StreamSet.ExitXmlFile(40847))
							{
								this.propStorePosition = firstUrl;
								this.lastTimer = cancelInstance;
							}
							else
							{
                                if (rootManager == StreamSet.ExitXmlFile(40862))
								{
									this.propStorePosition = previousData;
									this.lastTimer = idEnabled;
								}
								else
								{
                                    if (rootManager == StreamSet.ExitXmlFile(40887))
									{
										this.propStorePosition = childData;
										this.lastTimer = lockID;
									}
									else
                                    {
                                        if (rootManager == StreamSet.ExitXmlFile(40926))
										{
											this.propStorePosition = dataToken;
											this.lastTimer = previousColor;
										}
										else
                                        {
                                            if (rootManager == StreamSet.ExitXmlFile(40957))
											{
												this.propStorePosition = outputPosition;
												this.lastTimer = idCount;
											}
											else
                                            {
                                                if (rootManager == StreamSet.ExitXmlFile(40980))
												{
													this.propStorePosition = pathPosition;
													this.lastTimer = previousFont;
												}
												else
                                                {
                                                    if (rootManager == StreamSet.ExitXmlFile(41001))
													{
														this.propStorePosition = uriHeader;
														this.lastTimer = logSet;
													}
													else
													{
                                                        if (rootManager == StreamSet.ExitXmlFile(41034))
														{
															this.propStorePosition = lockInstance;
															this.lastTimer = activeVariable;
														}
														else
														{
                                                            // Only this branch and the next also set
                                                            // InsertMemory to 4 and store the matched name in
                                                            // EnableLine; the other branches leave those two
                                                            // members unchanged.
                                                            if (rootManager == StreamSet.ExitXmlFile(40286))
															{
																this.propStorePosition = dataList;
																this.lastTimer = valuesLength;

																InsertMemory = 4;
                                                                EnableLine = StreamSet.ExitXmlFile(40286);
															}
															else
                                                            {
                                                                if (rootManager == StreamSet.ExitXmlFile(40299))
																{
																	this.propStorePosition = pathToken;
																	this.lastTimer = previousCategory;
																	
																	InsertMemory = 4;
                                                                    EnableLine = StreamSet.ExitXmlFile(40299);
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

            // The box and the cmap record below are replaced on every call, whichever branch was
            // taken.
            rootId = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);

			// A one-element array holding a cmap record with platform 3 and encoding 1, the
			// OpenType pair for Windows Unicode BMP. The same record object is also kept in
			// sessionSet, so both fields refer to one instance.
			this.activeManager = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable cmap = new OtfEncodingRecordTable();
			cmap.PlatformID = 3;
			cmap.EncodingID = 1;
			cmap.Encoding = Core.Encodings.PdfFontEncoding.UnicodeBmp;
			this.activeManager[0] = cmap;
			this.sessionSet = cmap;
		}

		/// <summary>
		/// Converts five Unicode punctuation code points to their Windows-1252 byte positions: en
		/// dash U+2013 to 0x96, left and right single quotation marks U+2018/U+2019 to 0x91/0x92,
		/// and left and right double quotation marks U+201C/U+201D to 0x93/0x94. For example,
		/// 0x201C becomes 0x93. Every other value is returned unchanged, including code points
		/// above 0xFF that have no entry here.
		/// </summary>
		internal override int UpdateSolution(int rootManager)
		{
			if (rootManager == 0x2013) { rootManager = 0x96; }
			else
			{
				if (rootManager == 0x2018) { rootManager = 0x91; }
				else
				{
					if (rootManager == 0x2019) { rootManager = 0x92; }
					else
					{
						if (rootManager == 0x201C) { rootManager = 0x93; }
						else
						{
							if (rootManager == 0x201D) { rootManager = 0x94; }
						}
					}
				}
			}

			return rootManager;
		}

        /// <summary>
        /// Builds a new BookmarkQueue over this converter on every call and hands it the code and
        /// path. The glyph lookup therefore sees the converter's current state, such as the tables
        /// chosen by ExitDialog.
        /// </summary>
        protected override Rendering.Core.Fonts.GlyphDefinition OrderTeltanex(int rootManager, double fontHeader, Rendering.Core.ExtensibleGraphicPath fontList)
		{
			BookmarkQueue glyphDefinitionsConverterWinAnsi = new BookmarkQueue(this);
			return glyphDefinitionsConverterWinAnsi.ExitXmlFile(rootManager, fontList);
		}		

		/// <summary>
		/// Returns the data entry for a code, or null when the code is 0x100 or above, when
		/// nextWrapper has no name at that position, or when the chosen dictionary does not contain
		/// the name. Negative codes pass the range check and then fail on the array access, so
		/// callers must pass a non-negative value. The dictionary and array come from the last
		/// ExitDialog call, so that method must run first.
		/// </summary>
		internal byte[] ChangeStore(int rootManager)
		{
			byte[] data = null;

			if (rootManager < 0x100)
			{
				string name = null;
				// nextWrapper is indexed directly by code, so it needs at least 256 entries for
				// every code below 0x100 to be readable.
				name = this.nextWrapper[rootManager];
				if (name != null)
				{
					int index = 0;
					// The index found in propStorePosition is used directly in lastTimer.
					// ExitDialog sets these two fields together, so each dictionary's indices must
					// stay valid for the array paired with it.
					if (this.propStorePosition.TryGetValue(name, out index))
					{
						data = this.lastTimer[index];
					}
				}
			}

			return data;
		}

		/// <summary>
		/// A linear search of nextWrapper that returns the first position whose name equals the
		/// argument. When nothing matches, it returns 0, the same value a match at position 0
		/// gives, so callers cannot use the result alone to tell "not found" apart from code 0.
		/// </summary>
		internal override int AttachCondition(string rootManager)
		{
			int enc = 0;

			for (int i = 0; i < this.nextWrapper.Length; i++)
			{
				if (this.nextWrapper[i] == rootManager)
				{
					enc = i;
					break;
				}
			}

			return enc;
		}

		/// <summary>
		/// Works like ExitDialog but without touching instance state. The first character of the
		/// name is dropped and the rest is normalized, then a static int array and its name
		/// dictionary are picked. If no branch matches, the first pair is kept. The same input
		/// rules apply: the name must not be empty or null.
		/// </summary>
		static internal int[] RegisterIcon(string rootManager, string[] fontHeader)
		{
            int[] result = lastSyncObject;
            int[] referencedIds = null;
            System.Collections.Generic.Dictionary<string, int> dictionary = categoryInitialized;
            
            rootManager = ProcessTemplate(rootManager.Substring(1));
            if (rootManager == StreamSet.ExitXmlFile(40721))
            {
                result = lastSyncObject;
                dictionary = categoryInitialized;
            }
            else
            {
                if (rootManager == StreamSet.ExitXmlFile(40740))
                {
                    result = timerToken;
                    dictionary = nodeHeader;
                }
                else
                {
                    if (rootManager == StreamSet.ExitXmlFile(40769))
                    {
                        result = namesID;
                        dictionary = propStoreHeader;
                    }
                    else
                    {
                        if (rootManager == StreamSet.ExitXmlFile(40812))
                        {
                            result = queryHandle;
                            dictionary = rootCategory;
                        }
                        else
                        {
                            if (rootManager == StreamSet.ExitXmlFile(40847))
                            {
                                result = versionInitialized;
                                dictionary = firstUrl;
                            }
                            else
                            {
                                if (rootManager == StreamSet.ExitXmlFile(40862))
                                {
                                    result = firstFilter;
                                    dictionary = previousData;
                                }
                                else
                                {
                                    if (rootManager == StreamSet.ExitXmlFile(40887))
                                    {
                                        result = reasonMap;
                                        dictionary = childData;
                                    }
                                    else
                                    {
                                        if (rootManager == StreamSet.ExitXmlFile(40926))
                                        {
                                            result = userDataInitialized;
                                            dictionary = dataToken;
                                        }
                                        else
                                        {
                                            if (rootManager == StreamSet.ExitXmlFile(40957))
                                            {
                                                result = dataEnabled;
                                                dictionary = outputPosition;
                                            }
                                            else
                                            {
                                                if (rootManager == StreamSet.ExitXmlFile(40980))
                                                {
                                                    result = optionsHandle;
                                                    dictionary = pathPosition;
                                                }
                                                else
                                                {
                                                    if (rootManager == StreamSet.ExitXmlFile(41001))
                                                    {
                                                        result = dataLength;
                                                        dictionary = uriHeader;
                                                    }
                                                    else
                                                    {
                                                        if (rootManager == StreamSet.ExitXmlFile(41034))
                                                        {
                                                            result = cancelHandle;
                                                            dictionary = lockInstance;
                                                        }
                                                        else
                                                        {
                                                            if (rootManager == StreamSet.ExitXmlFile(40286))
                                                            {
                                                                result = containerHandle;
                                                                dictionary = dataList;
                                                            }
                                                            else
                                                            {
                                                                if (rootManager == StreamSet.ExitXmlFile(40299))
                                                                {
                                                                    result = activeUrl;
                                                                    dictionary = pathToken;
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
		
			// The output holds 256 triples (code, code, value), so each code i occupies slots 3*i
			// to 3*i+2. For example, if the name for code 65 is found at index 10 and result[10]
			// is 600, slots 195, 196 and 197 receive 65, 65 and 600. A code whose name is null or
			// missing from the dictionary gets 0 as its value. fontHeader must have at least 256
			// entries, or the loop throws. The method returns null only when the chosen int array
			// is null.
			double validPrecisions = 0.0;
			if (result != null)
			{
				referencedIds = new int[3 * 256];

				for (int i = 0x00; i < 0x100; i++)
				{
					// Reset on each pass so that a code with no match does not inherit the
					// previous code's value.
					validPrecisions = 0.0;
					string mappedEncoding = fontHeader[i];
					if (mappedEncoding != null)
					{
						int index = 0;
						if (dictionary.TryGetValue(mappedEncoding, out index))
						{
							validPrecisions = result[index];
						}
					}

					referencedIds[3 * i + 0x00] = i;
					referencedIds[3 * i + 0x01] = i;
					referencedIds[3 * i + 0x02] = (int)validPrecisions;
				}
			}

			return referencedIds;
		}

		/// <summary>
		/// Returns true when the name, after cleanup, appears in any alias group of namesList. If
		/// the name starts with the first lookup string, exactly one leading character is removed,
		/// whatever that string's length. Every occurrence of the second string is then removed.
		/// Matching uses Array.IndexOf, which compares strings exactly, including case.
		/// </summary>
		internal static bool ViewServer(string rootManager)
		{															
            if (rootManager.StartsWith(StreamSet.ExitXmlFile(41059))) { rootManager = rootManager.Substring(1); }

            rootManager = rootManager.Replace(StreamSet.ExitXmlFile(41062), "");

			for (int i = 0; i < namesList.Length; i++)
			{
				if (Array.IndexOf(namesList[i], rootManager) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a name to the canonical first entry of the first alias group that contains it,
		/// after removing every occurrence of one lookup string. Unlike ViewServer, it does not
		/// strip a leading character; ExitDialog and RegisterIcon do that before calling. A name
		/// found in no group yields the fixed fallback, which is also the first name ExitDialog and
		/// RegisterIcon test for. The result is therefore never the caller's own string unless that
		/// string is itself a group's first entry.
		/// </summary>
		internal static string ProcessTemplate(string rootManager)
		{
			string prefix = rootManager;

            rootManager = rootManager.Replace(StreamSet.ExitXmlFile(41062), "");

			bool processedMappedName = false;
			for (int i = 0; i < namesList.Length; i++)
			{
				if (Array.IndexOf(namesList[i], rootManager) != -1)
				{
					prefix = namesList[i][0];
					processedMappedName = true;
					break;
				}
			}
			if (!processedMappedName)
			{
                prefix = StreamSet.ExitXmlFile(40721);
			}
			return prefix;
		}

		#endregion // Unicode-to-Adobe conversion

		#region Static initialization code

		/// <summary>
		/// Builds a new dataToken dictionary, mapping each lookup string to its position from 0 to
		/// 222. It replaces any dictionary assigned before. ExitDialog and RegisterIcon pick this
		/// dictionary for one of their names, so it must be filled before that branch runs.
		/// </summary>
		private static void CheckCondition()
		{
			dataToken = new Dictionary<string, int>();
			dataToken[StreamSet.ExitXmlFile(29100)] = 0;
			dataToken[StreamSet.ExitXmlFile(29111)] = 1;
			dataToken[StreamSet.ExitXmlFile(29124)] = 2;
			dataToken[StreamSet.ExitXmlFile(29141)] = 3;
			dataToken[StreamSet.ExitXmlFile(29162)] = 4;
			dataToken[StreamSet.ExitXmlFile(29175)] = 5;
			dataToken[StreamSet.ExitXmlFile(29190)] = 6;
			dataToken[StreamSet.ExitXmlFile(29991)] = 7;
			dataToken[StreamSet.ExitXmlFile(29230)] = 8;
			dataToken[StreamSet.ExitXmlFile(29249)] = 9;
			dataToken[StreamSet.ExitXmlFile(29270)] = 10;
			dataToken[StreamSet.ExitXmlFile(29287)] = 11;
			dataToken[StreamSet.ExitXmlFile(29296)] = 12;
			// The key written here is written again with index 140 further down. Assignment
			// through the indexer overwrites, so this key ends up mapped to 140.
			dataToken[StreamSet.ExitXmlFile(29307)] = 13;
			dataToken[StreamSet.ExitXmlFile(29320)] = 14;
			dataToken[StreamSet.ExitXmlFile(29333)] = 15;
			dataToken[StreamSet.ExitXmlFile(29344)] = 16;
			dataToken[StreamSet.ExitXmlFile(29353)] = 17;
			dataToken[StreamSet.ExitXmlFile(29360)] = 18;
			dataToken[StreamSet.ExitXmlFile(29367)] = 19;
			dataToken[StreamSet.ExitXmlFile(29378)] = 20;
			dataToken[StreamSet.ExitXmlFile(29387)] = 21;
			dataToken[StreamSet.ExitXmlFile(29396)] = 22;
			dataToken[StreamSet.ExitXmlFile(29403)] = 23;
			dataToken[StreamSet.ExitXmlFile(29414)] = 24;
			dataToken[StreamSet.ExitXmlFile(29425)] = 25;
			dataToken[StreamSet.ExitXmlFile(29434)] = 26;
			dataToken[StreamSet.ExitXmlFile(29445)] = 27;
			dataToken[StreamSet.ExitXmlFile(29464)] = 28;
			dataToken[StreamSet.ExitXmlFile(29473)] = 29;
			dataToken[StreamSet.ExitXmlFile(29484)] = 30;
			dataToken[StreamSet.ExitXmlFile(29499)] = 31;
			dataToken[StreamSet.ExitXmlFile(29516)] = 32;
			dataToken[StreamSet.ExitXmlFile(29521)] = 33;
			dataToken[StreamSet.ExitXmlFile(29524)] = 34;
			dataToken[StreamSet.ExitXmlFile(29527)] = 35;
			dataToken[StreamSet.ExitXmlFile(29530)] = 36;
			dataToken[StreamSet.ExitXmlFile(29533)] = 37;
			dataToken[StreamSet.ExitXmlFile(29536)] = 38;
			dataToken[StreamSet.ExitXmlFile(29539)] = 39;
			dataToken[StreamSet.ExitXmlFile(29542)] = 40;
			dataToken[StreamSet.ExitXmlFile(29545)] = 41;
			dataToken[StreamSet.ExitXmlFile(29548)] = 42;
			dataToken[StreamSet.ExitXmlFile(29551)] = 43;
			dataToken[StreamSet.ExitXmlFile(29554)] = 44;
			dataToken[StreamSet.ExitXmlFile(29557)] = 45;
			dataToken[StreamSet.ExitXmlFile(29560)] = 46;
			dataToken[StreamSet.ExitXmlFile(29563)] = 47;
			dataToken[StreamSet.ExitXmlFile(29566)] = 48;
			dataToken[StreamSet.ExitXmlFile(29569)] = 49;
			dataToken[StreamSet.ExitXmlFile(29572)] = 50;
			dataToken[StreamSet.ExitXmlFile(29575)] = 51;
			dataToken[StreamSet.ExitXmlFile(29578)] = 52;
			dataToken[StreamSet.ExitXmlFile(29581)] = 53;
			dataToken[StreamSet.ExitXmlFile(29584)] = 54;
			dataToken[StreamSet.ExitXmlFile(29587)] = 55;
			dataToken[StreamSet.ExitXmlFile(29590)] = 56;
			dataToken[StreamSet.ExitXmlFile(29593)] = 57;
			dataToken[StreamSet.ExitXmlFile(29596)] = 58;
			dataToken[StreamSet.ExitXmlFile(29599)] = 59;
			dataToken[StreamSet.ExitXmlFile(29622)] = 60;
			dataToken[StreamSet.ExitXmlFile(29641)] = 61;
			dataToken[StreamSet.ExitXmlFile(29666)] = 62;
			dataToken[StreamSet.ExitXmlFile(29689)] = 63;
			dataToken[StreamSet.ExitXmlFile(30413)] = 64;
			dataToken[StreamSet.ExitXmlFile(29729)] = 65;
			dataToken[StreamSet.ExitXmlFile(29732)] = 66;
			dataToken[StreamSet.ExitXmlFile(29735)] = 67;
			dataToken[StreamSet.ExitXmlFile(29738)] = 68;
			dataToken[StreamSet.ExitXmlFile(29741)] = 69;
			dataToken[StreamSet.ExitXmlFile(29744)] = 70;
			dataToken[StreamSet.ExitXmlFile(29747)] = 71;
			dataToken[StreamSet.ExitXmlFile(29750)] = 72;
			dataToken[StreamSet.ExitXmlFile(29753)] = 73;
			dataToken[StreamSet.ExitXmlFile(29756)] = 74;
			dataToken[StreamSet.ExitXmlFile(29759)] = 75;
			dataToken[StreamSet.ExitXmlFile(29762)] = 76;
			dataToken[StreamSet.ExitXmlFile(29765)] = 77;
			dataToken[StreamSet.ExitXmlFile(29768)] = 78;
			dataToken[StreamSet.ExitXmlFile(29771)] = 79;
			dataToken[StreamSet.ExitXmlFile(29774)] = 80;
			dataToken[StreamSet.ExitXmlFile(29777)] = 81;
			dataToken[StreamSet.ExitXmlFile(29780)] = 82;
			dataToken[StreamSet.ExitXmlFile(29783)] = 83;
			dataToken[StreamSet.ExitXmlFile(29786)] = 84;
			dataToken[StreamSet.ExitXmlFile(29789)] = 85;
			dataToken[StreamSet.ExitXmlFile(29792)] = 86;
			dataToken[StreamSet.ExitXmlFile(29795)] = 87;
			dataToken[StreamSet.ExitXmlFile(29798)] = 88;
			dataToken[StreamSet.ExitXmlFile(29801)] = 89;
			dataToken[StreamSet.ExitXmlFile(29804)] = 90;
			dataToken[StreamSet.ExitXmlFile(29807)] = 91;
			dataToken[StreamSet.ExitXmlFile(29826)] = 92;
			dataToken[StreamSet.ExitXmlFile(29833)] = 93;
			dataToken[StreamSet.ExitXmlFile(29854)] = 94;
			// This key is assigned again at indices 97, 109, 111, 112, 117 and 125. Each indexer
			// assignment overwrites the one before, so after the method finishes the key maps to
			// 125.
			dataToken[StreamSet.ExitXmlFile(30225)] = 95;
			dataToken[StreamSet.ExitXmlFile(36199)] = 96;
			dataToken[StreamSet.ExitXmlFile(30225)] = 97;
			dataToken[StreamSet.ExitXmlFile(30238)] = 98;
			dataToken[StreamSet.ExitXmlFile(29946)] = 99;
			dataToken[StreamSet.ExitXmlFile(30267)] = 100;
			dataToken[StreamSet.ExitXmlFile(30348)] = 101;
			dataToken[StreamSet.ExitXmlFile(30145)] = 102;
			dataToken[StreamSet.ExitXmlFile(30158)] = 103;
			dataToken[StreamSet.ExitXmlFile(30435)] = 104;
			dataToken[StreamSet.ExitXmlFile(30365)] = 105;
			dataToken[StreamSet.ExitXmlFile(31459)] = 106;
			dataToken[StreamSet.ExitXmlFile(30066)] = 107;
			dataToken[StreamSet.ExitXmlFile(30667)] = 108;
			dataToken[StreamSet.ExitXmlFile(30225)] = 109;
			dataToken[StreamSet.ExitXmlFile(31572)] = 110;
			dataToken[StreamSet.ExitXmlFile(30225)] = 111;
			dataToken[StreamSet.ExitXmlFile(30225)] = 112;
			dataToken[StreamSet.ExitXmlFile(29710)] = 113;
			dataToken[StreamSet.ExitXmlFile(29209)] = 114;
			dataToken[StreamSet.ExitXmlFile(30014)] = 115;
			dataToken[StreamSet.ExitXmlFile(30292)] = 116;
			dataToken[StreamSet.ExitXmlFile(30225)] = 117;
			dataToken[StreamSet.ExitXmlFile(30132)] = 118;
			dataToken[StreamSet.ExitXmlFile(30600)] = 119;
			dataToken[StreamSet.ExitXmlFile(30456)] = 120;
			dataToken[StreamSet.ExitXmlFile(30820)] = 121;
			dataToken[StreamSet.ExitXmlFile(31924)] = 122;
			dataToken[StreamSet.ExitXmlFile(30093)] = 123;
			dataToken[StreamSet.ExitXmlFile(30745)] = 124;
			dataToken[StreamSet.ExitXmlFile(30225)] = 125;
			dataToken[StreamSet.ExitXmlFile(32037)] = 126;
			dataToken[StreamSet.ExitXmlFile(31553)] = 127;
			dataToken[StreamSet.ExitXmlFile(29875)] = 128;
			dataToken[StreamSet.ExitXmlFile(29896)] = 129;
			dataToken[StreamSet.ExitXmlFile(29905)] = 130;
			dataToken[StreamSet.ExitXmlFile(29974)] = 131;
			dataToken[StreamSet.ExitXmlFile(29939)] = 132;
			dataToken[StreamSet.ExitXmlFile(30925)] = 133;
			dataToken[StreamSet.ExitXmlFile(29959)] = 134;
			dataToken[StreamSet.ExitXmlFile(30510)] = 135;
			dataToken[StreamSet.ExitXmlFile(31101)] = 136;
			dataToken[StreamSet.ExitXmlFile(30618)] = 137;
			dataToken[StreamSet.ExitXmlFile(30039)] = 138;
			dataToken[StreamSet.ExitXmlFile(30794)] = 139;
			// This repeats the key first set to 13. After this line it maps to 140.
			dataToken[StreamSet.ExitXmlFile(29307)] = 140;
			dataToken[StreamSet.ExitXmlFile(31018)] = 141;
			dataToken[StreamSet.ExitXmlFile(30467)] = 142;
			dataToken[StreamSet.ExitXmlFile(30944)] = 143;
			dataToken[StreamSet.ExitXmlFile(30861)] = 144;
			dataToken[StreamSet.ExitXmlFile(30995)] = 145;
			dataToken[StreamSet.ExitXmlFile(31074)] = 146;
			dataToken[StreamSet.ExitXmlFile(30424)] = 147;
			dataToken[StreamSet.ExitXmlFile(30815)] = 148;
			dataToken[StreamSet.ExitXmlFile(30206)] = 149;
			dataToken[StreamSet.ExitXmlFile(30177)] = 150;
			dataToken[StreamSet.ExitXmlFile(30536)] = 151;
			dataToken[StreamSet.ExitXmlFile(30771)] = 152;
			dataToken[StreamSet.ExitXmlFile(30672)] = 153;
			dataToken[StreamSet.ExitXmlFile(30319)] = 154;
			dataToken[StreamSet.ExitXmlFile(30891)] = 155;
			dataToken[StreamSet.ExitXmlFile(30846)] = 156;
			dataToken[StreamSet.ExitXmlFile(30968)] = 157;
			dataToken[StreamSet.ExitXmlFile(30388)] = 158;
			dataToken[StreamSet.ExitXmlFile(31175)] = 159;
			dataToken[StreamSet.ExitXmlFile(31120)] = 160;
			dataToken[StreamSet.ExitXmlFile(31133)] = 161;
			dataToken[StreamSet.ExitXmlFile(31199)] = 162;
			dataToken[StreamSet.ExitXmlFile(31156)] = 163;
			dataToken[StreamSet.ExitXmlFile(31188)] = 164;
			dataToken[StreamSet.ExitXmlFile(30613)] = 165;
			dataToken[StreamSet.ExitXmlFile(31212)] = 166;
			dataToken[StreamSet.ExitXmlFile(31284)] = 167;
			dataToken[StreamSet.ExitXmlFile(31229)] = 168;
			dataToken[StreamSet.ExitXmlFile(31242)] = 169;
			dataToken[StreamSet.ExitXmlFile(31265)] = 170;
			dataToken[StreamSet.ExitXmlFile(31352)] = 171;
			dataToken[StreamSet.ExitXmlFile(31297)] = 172;
			dataToken[StreamSet.ExitXmlFile(31310)] = 173;
			dataToken[StreamSet.ExitXmlFile(31333)] = 174;
			dataToken[StreamSet.ExitXmlFile(30839)] = 175;
			dataToken[StreamSet.ExitXmlFile(31365)] = 176;
			dataToken[StreamSet.ExitXmlFile(31433)] = 177;
			dataToken[StreamSet.ExitXmlFile(31378)] = 178;
			dataToken[StreamSet.ExitXmlFile(31391)] = 179;
			dataToken[StreamSet.ExitXmlFile(31446)] = 180;
			dataToken[StreamSet.ExitXmlFile(31414)] = 181;
			dataToken[StreamSet.ExitXmlFile(31057)] = 182;
			dataToken[StreamSet.ExitXmlFile(30654)] = 183;
			dataToken[StreamSet.ExitXmlFile(31527)] = 184;
			dataToken[StreamSet.ExitXmlFile(31472)] = 185;
			dataToken[StreamSet.ExitXmlFile(31485)] = 186;
			dataToken[StreamSet.ExitXmlFile(31508)] = 187;
			dataToken[StreamSet.ExitXmlFile(31540)] = 188;
			dataToken[StreamSet.ExitXmlFile(30880)] = 189;
			dataToken[StreamSet.ExitXmlFile(30750)] = 190;
			dataToken[StreamSet.ExitXmlFile(31640)] = 191;
			dataToken[StreamSet.ExitXmlFile(31585)] = 192;
			dataToken[StreamSet.ExitXmlFile(31598)] = 193;
			dataToken[StreamSet.ExitXmlFile(31664)] = 194;
			dataToken[StreamSet.ExitXmlFile(31621)] = 195;
			dataToken[StreamSet.ExitXmlFile(31653)] = 196;
			dataToken[StreamSet.ExitXmlFile(30697)] = 197;
			dataToken[StreamSet.ExitXmlFile(31677)] = 198;
			dataToken[StreamSet.ExitXmlFile(31749)] = 199;
			dataToken[StreamSet.ExitXmlFile(31694)] = 200;
			dataToken[StreamSet.ExitXmlFile(31707)] = 201;
			dataToken[StreamSet.ExitXmlFile(31730)] = 202;
			dataToken[StreamSet.ExitXmlFile(31817)] = 203;
			dataToken[StreamSet.ExitXmlFile(31762)] = 204;
			dataToken[StreamSet.ExitXmlFile(31775)] = 205;
			dataToken[StreamSet.ExitXmlFile(31798)] = 206;
			dataToken[StreamSet.ExitXmlFile(31050)] = 207;
			dataToken[StreamSet.ExitXmlFile(31830)] = 208;
			dataToken[StreamSet.ExitXmlFile(31898)] = 209;
			dataToken[StreamSet.ExitXmlFile(31843)] = 210;
			dataToken[StreamSet.ExitXmlFile(31856)] = 211;
			dataToken[StreamSet.ExitXmlFile(31911)] = 212;
			dataToken[StreamSet.ExitXmlFile(31879)] = 213;
			dataToken[StreamSet.ExitXmlFile(30912)] = 214;
			dataToken[StreamSet.ExitXmlFile(30732)] = 215;
			dataToken[StreamSet.ExitXmlFile(31992)] = 216;
			dataToken[StreamSet.ExitXmlFile(31937)] = 217;
			dataToken[StreamSet.ExitXmlFile(31950)] = 218;
			dataToken[StreamSet.ExitXmlFile(31973)] = 219;
			dataToken[StreamSet.ExitXmlFile(32005)] = 220;
			dataToken[StreamSet.ExitXmlFile(30957)] = 221;
			// The highest index written is 222, so the paired data array needs at least 223
			// entries for ChangeStore and RegisterIcon to index it without going out of range.
			dataToken[StreamSet.ExitXmlFile(32018)] = 222;
		}

		#endregion // Static initialization code
	}
}
