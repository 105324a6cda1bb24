/*
 * Translates between small integer codes, names and per-code tables for the FormEventArgs partial
 * class. OpenPane and CloseRegistry move between a code and its name in lockInstance, and OpenPane
 * fetches that name's bytes. FindDrive and ViewPlugin normalise a name against the nodeSet groups,
 * and ViewPlugin reduces any group member to the group's first entry. LoadStub uses that canonical
 * name to pick an int table and the dictionary that indexes it, then emits a value for each of 256
 * codes. NavigateMenu builds handler, the dictionary LoadStub falls back to, so handler must be
 * filled before LoadStub relies on that default.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SeldaZo
{
	internal partial class FormEventArgs : CommandTree
	{
		/// <summary>
		/// Leaves every value unchanged except five: 8211 becomes 150, 8216 becomes 145, 8217
		/// becomes 146, 8220 becomes 147 and 8221 becomes 148. For example, 8217 returns 146 while
		/// 8218 returns 8218. The checks are exclusive, so at most one replacement applies.
		/// </summary>
		internal override int HideForm(int messageInitialized)
		{
			if(messageInitialized == 8211) messageInitialized = 150;
			else if(messageInitialized == 8216) messageInitialized = 145;
			else if(messageInitialized == 8217) messageInitialized = 146;
			else if(messageInitialized == 8220) messageInitialized = 147;
			else if(messageInitialized == 8221) messageInitialized = 148;
			return messageInitialized;
		}

		/// <summary>
		/// Creates a new StoreFactory over this instance on each call and returns what its
		/// ListVector yields for the given code; only the first argument is passed on.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition UnregisterControl(int messageInitialized, double userDataCache)
		{
            StoreFactory factory = new StoreFactory(this);
            return factory.ListVector(messageInitialized);
		}

		/// <summary>
		/// Returns the byte array stored for a code's name. The result is null when the code is 256
		/// or above, when its lockInstance slot is null, or when currentManager has no entry for
		/// that name. The code indexes lockInstance directly, so it must be non-negative.
		/// </summary>
		internal  byte[] OpenPane(int messageInitialized)
		{
			byte[] language_id = null;
			if(messageInitialized < 256)
			{
				string databaseName = lockInstance[messageInitialized];
				if(databaseName != null)
				{
					int index = 0;
					if(currentManager.TryGetValue(databaseName, out index))
					{ 
						// The index found in currentManager selects the row of parentKeywords, and
						// that array reference is returned as it is.
						language_id =  parentKeywords[index];
					}
				}
			}
			return language_id;
		}

		/// <summary>
		/// Does the reverse of the OpenPane lookup: it scans lockInstance from the start and
		/// returns the first index whose entry equals the name, using string == to compare
		/// contents. When nothing matches the result is 0, the same as a match at index 0, so the
		/// return value alone cannot tell the two apart.
		/// </summary>
		internal override int CloseRegistry(string messageInitialized)
		{
			int num_hp = 0;
			for(int i = 0; i < lockInstance.Length; i++)
			{
				if(lockInstance[i] == messageInitialized)
				{
					num_hp = i;
					break;
				}
			}

			return num_hp;
		}

		/// <summary>
		/// Normalises the requested name, picks a value table and its name-to-index dictionary,
		/// then returns 256 triplets of (code, code, value). Each value comes from looking up
		/// userDataCache[code] in the chosen dictionary, so userDataCache must hold at least 256
		/// entries.
		/// </summary>
		internal static int[] LoadStub(string messageInitialized, string[] userDataCache)
		{ 
			// parentLine with handler is the default pairing, and it stays in force when the
			// resolved name matches none of the branches below.
			int[] sort = (parentLine);
			int[] current = null;
            Dictionary<string, int> map = (handler);
            // The first character is dropped before resolution, so the argument must be at least
            // one character long. ViewPlugin then turns any member of a nodeSet group into that
            // group's first entry. A name in no group becomes the 43111 string, which the first
            // branch maps back to the defaults.
            messageInitialized = ViewPlugin(messageInitialized.Substring(1));
            // Each branch pairs an int array with the dictionary whose values are positions in
            // that array. Names are compared by string content, and the first matching branch
            // wins.
            if (messageInitialized == ProcessStream.ListVector(43111))
            {
                sort = (parentLine);
                map = (handler);
            }
            else if (messageInitialized == ProcessStream.ListVector(43130))
            {

                sort = (pathInstance);
                map = (parentUri);
            }
            else if (messageInitialized == ProcessStream.ListVector(43159))
            {

                sort = (valuesEnabled);
                map = (lockAvailable);
            }
            else if (messageInitialized == ProcessStream.ListVector(43202))
            {

                sort = (variableMap);
                map = (optionsAvailable);
            }
            else if (messageInitialized == ProcessStream.ListVector(43237))
            {

                sort = (previousOutput);
                map = (wrapper);
            }
            else if (messageInitialized == ProcessStream.ListVector(43252))
            {

                sort = (currentFont);
                map = (idPosition);
            }
            else if (messageInitialized == ProcessStream.ListVector(43277))
            {

                sort = (nextOptions);
                map = (lastData);
            }
            else if (messageInitialized == ProcessStream.ListVector(43316))
            {

                sort = (filterLength);
                map = (generatorID);
            }
            else if (messageInitialized == ProcessStream.ListVector(43347))
            {

                sort = (logPosition);
                map = (nextVersion);
            }
            else if (messageInitialized == ProcessStream.ListVector(43370))
            {

                sort = (cancelMap);
                map = (currentKeywords);
            }
            else if (messageInitialized == ProcessStream.ListVector(43391))
            {

                sort = (nameAvailable);
                map = (activeVariable);
            }
            else if (messageInitialized == ProcessStream.ListVector(43424))
            {

                sort = (optionsCollection);
                map = (outputSet);
            }
            else if (messageInitialized == ProcessStream.ListVector(42872))
            {

                sort = (outputList);
                map = (rootColor);
            }
            else if (messageInitialized == ProcessStream.ListVector(42885))
            {

                sort = (lockEnabled);
                map = (propStoreID);
            }
            // Reset for every code, so a code with no name, or with a name the dictionary lacks,
            // gets 0 rather than the previous code's value.
            double messageType = 0.0;
			// If the selected table is null, null is returned rather than an empty table.
			if (sort != null)
			{
				// Three ints for each of codes 0 to 255 gives 768 slots.
				current = new int[768];
				for (int i = 0; i < 256; i++)
				{
					 messageType = 0.0;
					string conn = userDataCache[i];
					if (conn != null)
					{
						int position = 0;
						if (map.TryGetValue(conn, out position))
						{
							 messageType = sort[position];
						}
					}
					// Worked example: for i = 65, if userDataCache[65] maps to position 7 and
					// sort[7] is 600, slots 195 and 196 hold 65 and slot 197 holds 600. The value
					// comes from an int array, so the cast back from double returns it exactly.
					current[(3 * i)] = i;
					current[(3 * i) + 1] = i;
					current[(3 * i) + 2] = (int)(messageType);
			    }


		    }

			return current;
		}

		/// <summary>
		/// Tells whether a name belongs to any nodeSet group. It first strips one leading
		/// ListVector(1) prefix, then removes every occurrence of the 31619 string, not just the
		/// first. Array.IndexOf then needs an exact, case-sensitive match.
		/// </summary>
		internal static bool FindDrive(string messageInitialized)
		{
			if (messageInitialized.StartsWith(ProcessStream.ListVector(1))) messageInitialized = messageInitialized.Substring(1);
			messageInitialized = messageInitialized.Replace(ProcessStream.ListVector(31619), "");
			for(int i = 0; i < nodeSet.Length; i++)
			{
				if(System.Array.IndexOf(nodeSet[i], messageInitialized) != -1) return true;
			
			}

			return false;
		}

		/// <summary>
		/// Maps a name to the first entry of the first nodeSet group that contains it, after
		/// removing every occurrence of the 31619 string. Unlike FindDrive, it strips no leading
		/// prefix. The result always comes from nodeSet or from the 43111 fallback, never from the
		/// input. For example, with a group {A, B}, input B yields A.
		/// </summary>
		internal static string ViewPlugin(string messageInitialized)
		{
			string bean = messageInitialized;
			messageInitialized = messageInitialized.Replace(ProcessStream.ListVector(31619), "");
			bool parse = false;
			for(int i = 0; i < nodeSet.Length; i++)
			{
				if(System.Array.IndexOf(nodeSet[i], messageInitialized) != -1)
				{
					// Element 0 of a group serves as the canonical name for all of its members,
					// and this is the form LoadStub compares against.
					bean = nodeSet[i][0];
					parse = true;
					break;
				}
			}

			// Unmatched names get a fixed fallback instead of passing through, so LoadStub's
			// branch comparison always sees a known name.
			if (!parse) bean = ProcessStream.ListVector(43111);
			return bean;
		}

		/// <summary>
		/// Replaces handler with a new dictionary that maps names to positions 0 through 223. These
		/// positions index the parentLine table, which LoadStub uses by default.
		/// </summary>
		private static void NavigateMenu()
		{
			handler = new Dictionary<string, int>();
			handler[ProcessStream.ListVector(31719)] = 0;
			handler[ProcessStream.ListVector(31730)] = 1;
			handler[ProcessStream.ListVector(31743)] = 2;
			handler[ProcessStream.ListVector(31760)] = 3;
			handler[ProcessStream.ListVector(31781)] = 4;
			handler[ProcessStream.ListVector(31794)] = 5;
			handler[ProcessStream.ListVector(31809)] = 6;
			handler[ProcessStream.ListVector(32577)] = 7;
			handler[ProcessStream.ListVector(31849)] = 8;
			handler[ProcessStream.ListVector(31868)] = 9;
			handler[ProcessStream.ListVector(31889)] = 10;
			handler[ProcessStream.ListVector(31906)] = 11;
			handler[ProcessStream.ListVector(31915)] = 12;
			handler[ProcessStream.ListVector(31926)] = 13;
			handler[ProcessStream.ListVector(31939)] = 14;
			handler[ProcessStream.ListVector(31952)] = 15;
			handler[ProcessStream.ListVector(31963)] = 16;
			handler[ProcessStream.ListVector(31972)] = 17;
			handler[ProcessStream.ListVector(31979)] = 18;
			handler[ProcessStream.ListVector(31986)] = 19;
			handler[ProcessStream.ListVector(31997)] = 20;
			handler[ProcessStream.ListVector(32006)] = 21;
			handler[ProcessStream.ListVector(32015)] = 22;
			handler[ProcessStream.ListVector(32022)] = 23;
			handler[ProcessStream.ListVector(32033)] = 24;
			handler[ProcessStream.ListVector(32044)] = 25;
			handler[ProcessStream.ListVector(32053)] = 26;
			handler[ProcessStream.ListVector(32064)] = 27;
			handler[ProcessStream.ListVector(32083)] = 28;
			handler[ProcessStream.ListVector(32092)] = 29;
			handler[ProcessStream.ListVector(32103)] = 30;
			handler[ProcessStream.ListVector(32118)] = 31;
			handler[ProcessStream.ListVector(32135)] = 32;
			handler[ProcessStream.ListVector(32140)] = 33;
			handler[ProcessStream.ListVector(32143)] = 34;
			handler[ProcessStream.ListVector(32146)] = 35;
			handler[ProcessStream.ListVector(32149)] = 36;
			handler[ProcessStream.ListVector(32152)] = 37;
			handler[ProcessStream.ListVector(32155)] = 38;
			handler[ProcessStream.ListVector(32158)] = 39;
			handler[ProcessStream.ListVector(166)] = 40;
			handler[ProcessStream.ListVector(32161)] = 41;
			handler[ProcessStream.ListVector(32164)] = 42;
			handler[ProcessStream.ListVector(32167)] = 43;
			handler[ProcessStream.ListVector(32170)] = 44;
			handler[ProcessStream.ListVector(32173)] = 45;
			handler[ProcessStream.ListVector(32176)] = 46;
			handler[ProcessStream.ListVector(32179)] = 47;
			handler[ProcessStream.ListVector(32182)] = 48;
			handler[ProcessStream.ListVector(32185)] = 49;
			handler[ProcessStream.ListVector(32188)] = 50;
			handler[ProcessStream.ListVector(32191)] = 51;
			handler[ProcessStream.ListVector(32194)] = 52;
			handler[ProcessStream.ListVector(32197)] = 53;
			handler[ProcessStream.ListVector(163)] = 54;
			handler[ProcessStream.ListVector(32200)] = 55;
			handler[ProcessStream.ListVector(31649)] = 56;
			handler[ProcessStream.ListVector(32203)] = 57;
			handler[ProcessStream.ListVector(32206)] = 58;
			handler[ProcessStream.ListVector(32209)] = 59;
			handler[ProcessStream.ListVector(32232)] = 60;
			handler[ProcessStream.ListVector(32251)] = 61;
			handler[ProcessStream.ListVector(32276)] = 62;
			handler[ProcessStream.ListVector(32299)] = 63;
			handler[ProcessStream.ListVector(32999)] = 64;
			handler[ProcessStream.ListVector(32339)] = 65;
			handler[ProcessStream.ListVector(32342)] = 66;
			handler[ProcessStream.ListVector(31658)] = 67;
			handler[ProcessStream.ListVector(30447)] = 68;
			handler[ProcessStream.ListVector(32345)] = 69;
			handler[ProcessStream.ListVector(32348)] = 70;
			handler[ProcessStream.ListVector(30845)] = 71;
			handler[ProcessStream.ListVector(31667)] = 72;
			handler[ProcessStream.ListVector(32351)] = 73;
			handler[ProcessStream.ListVector(32354)] = 74;
			handler[ProcessStream.ListVector(32357)] = 75;
			handler[ProcessStream.ListVector(31655)] = 76;
			handler[ProcessStream.ListVector(31652)] = 77;
			handler[ProcessStream.ListVector(32360)] = 78;
			handler[ProcessStream.ListVector(32363)] = 79;
			handler[ProcessStream.ListVector(32366)] = 80;
			handler[ProcessStream.ListVector(32369)] = 81;
			handler[ProcessStream.ListVector(32372)] = 82;
			handler[ProcessStream.ListVector(32375)] = 83;
			handler[ProcessStream.ListVector(32378)] = 84;
			handler[ProcessStream.ListVector(32381)] = 85;
			handler[ProcessStream.ListVector(31661)] = 86;
			handler[ProcessStream.ListVector(32384)] = 87;
			handler[ProcessStream.ListVector(32387)] = 88;
			handler[ProcessStream.ListVector(31664)] = 89;
			handler[ProcessStream.ListVector(32390)] = 90;
			handler[ProcessStream.ListVector(32393)] = 91;
			handler[ProcessStream.ListVector(32412)] = 92;
			handler[ProcessStream.ListVector(32419)] = 93;
			handler[ProcessStream.ListVector(32440)] = 94;
			// Assigning through the indexer overwrites an existing key instead of throwing. This
			// 32811 key is reassigned to 97, 109, 111, 112, 117 and finally 125, and only 125
			// survives. As a result, positions 95, 97, 109, 111, 112 and 117 end up with no key.
			handler[ProcessStream.ListVector(32811)] = 95;
			handler[ProcessStream.ListVector(38785)] = 96;
			handler[ProcessStream.ListVector(32811)] = 97;
			handler[ProcessStream.ListVector(32824)] = 98;
			handler[ProcessStream.ListVector(32532)] = 99;
			handler[ProcessStream.ListVector(32853)] = 100;
			handler[ProcessStream.ListVector(32934)] = 101;
			handler[ProcessStream.ListVector(32731)] = 102;
			handler[ProcessStream.ListVector(32744)] = 103;
			handler[ProcessStream.ListVector(33021)] = 104;
			handler[ProcessStream.ListVector(32951)] = 105;
			handler[ProcessStream.ListVector(34045)] = 106;
			handler[ProcessStream.ListVector(32652)] = 107;
			handler[ProcessStream.ListVector(33253)] = 108;
			handler[ProcessStream.ListVector(32811)] = 109;
			handler[ProcessStream.ListVector(34158)] = 110;
			handler[ProcessStream.ListVector(32811)] = 111;
			handler[ProcessStream.ListVector(32811)] = 112;
			handler[ProcessStream.ListVector(32320)] = 113;
			handler[ProcessStream.ListVector(31828)] = 114;
			handler[ProcessStream.ListVector(32600)] = 115;
			handler[ProcessStream.ListVector(32878)] = 116;
			handler[ProcessStream.ListVector(32811)] = 117;
			handler[ProcessStream.ListVector(32718)] = 118;
			handler[ProcessStream.ListVector(33186)] = 119;
			handler[ProcessStream.ListVector(33042)] = 120;
			handler[ProcessStream.ListVector(33406)] = 121;
			handler[ProcessStream.ListVector(34510)] = 122;
			handler[ProcessStream.ListVector(32679)] = 123;
			handler[ProcessStream.ListVector(33331)] = 124;
			handler[ProcessStream.ListVector(32811)] = 125;
			handler[ProcessStream.ListVector(34623)] = 126;
			handler[ProcessStream.ListVector(34139)] = 127;
			handler[ProcessStream.ListVector(32461)] = 128;
			handler[ProcessStream.ListVector(32482)] = 129;
			handler[ProcessStream.ListVector(32491)] = 130;
			handler[ProcessStream.ListVector(32560)] = 131;
			handler[ProcessStream.ListVector(32525)] = 132;
			handler[ProcessStream.ListVector(33511)] = 133;
			handler[ProcessStream.ListVector(32545)] = 134;
			handler[ProcessStream.ListVector(33096)] = 135;
			handler[ProcessStream.ListVector(33687)] = 136;
			handler[ProcessStream.ListVector(33204)] = 137;
			handler[ProcessStream.ListVector(32625)] = 138;
			handler[ProcessStream.ListVector(33380)] = 139;
			// The 31926 key was already set to 13. This assignment replaces it, so the key maps to
			// 140 and position 13 is left with no key.
			handler[ProcessStream.ListVector(31926)] = 140;
			handler[ProcessStream.ListVector(33604)] = 141;
			handler[ProcessStream.ListVector(33053)] = 142;
			handler[ProcessStream.ListVector(33530)] = 143;
			handler[ProcessStream.ListVector(33447)] = 144;
			handler[ProcessStream.ListVector(33581)] = 145;
			handler[ProcessStream.ListVector(33660)] = 146;
			handler[ProcessStream.ListVector(33010)] = 147;
			handler[ProcessStream.ListVector(33401)] = 148;
			handler[ProcessStream.ListVector(32792)] = 149;
			handler[ProcessStream.ListVector(32763)] = 150;
			handler[ProcessStream.ListVector(33122)] = 151;
			handler[ProcessStream.ListVector(33357)] = 152;
			handler[ProcessStream.ListVector(33258)] = 153;
			handler[ProcessStream.ListVector(32905)] = 154;
			handler[ProcessStream.ListVector(33477)] = 155;
			handler[ProcessStream.ListVector(33432)] = 156;
			handler[ProcessStream.ListVector(33554)] = 157;
			handler[ProcessStream.ListVector(32974)] = 158;
			handler[ProcessStream.ListVector(33761)] = 159;
			handler[ProcessStream.ListVector(33706)] = 160;
			handler[ProcessStream.ListVector(33719)] = 161;
			handler[ProcessStream.ListVector(33785)] = 162;
			handler[ProcessStream.ListVector(33742)] = 163;
			handler[ProcessStream.ListVector(33774)] = 164;
			handler[ProcessStream.ListVector(33199)] = 165;
			handler[ProcessStream.ListVector(33798)] = 166;
			handler[ProcessStream.ListVector(33870)] = 167;
			handler[ProcessStream.ListVector(33815)] = 168;
			handler[ProcessStream.ListVector(33828)] = 169;
			handler[ProcessStream.ListVector(33851)] = 170;
			handler[ProcessStream.ListVector(33938)] = 171;
			handler[ProcessStream.ListVector(33883)] = 172;
			handler[ProcessStream.ListVector(33896)] = 173;
			handler[ProcessStream.ListVector(33919)] = 174;
			handler[ProcessStream.ListVector(33425)] = 175;
			handler[ProcessStream.ListVector(33951)] = 176;
			handler[ProcessStream.ListVector(34019)] = 177;
			handler[ProcessStream.ListVector(33964)] = 178;
			handler[ProcessStream.ListVector(33977)] = 179;
			handler[ProcessStream.ListVector(34032)] = 180;
			handler[ProcessStream.ListVector(34000)] = 181;
			handler[ProcessStream.ListVector(33643)] = 182;
			handler[ProcessStream.ListVector(33240)] = 183;
			handler[ProcessStream.ListVector(34113)] = 184;
			handler[ProcessStream.ListVector(34058)] = 185;
			handler[ProcessStream.ListVector(34071)] = 186;
			handler[ProcessStream.ListVector(34094)] = 187;
			handler[ProcessStream.ListVector(34126)] = 188;
			handler[ProcessStream.ListVector(33466)] = 189;
			handler[ProcessStream.ListVector(33336)] = 190;
			handler[ProcessStream.ListVector(34226)] = 191;
			handler[ProcessStream.ListVector(34171)] = 192;
			handler[ProcessStream.ListVector(34184)] = 193;
			handler[ProcessStream.ListVector(34250)] = 194;
			handler[ProcessStream.ListVector(34207)] = 195;
			handler[ProcessStream.ListVector(34239)] = 196;
			handler[ProcessStream.ListVector(33283)] = 197;
			handler[ProcessStream.ListVector(34263)] = 198;
			handler[ProcessStream.ListVector(34335)] = 199;
			handler[ProcessStream.ListVector(34280)] = 200;
			handler[ProcessStream.ListVector(34293)] = 201;
			handler[ProcessStream.ListVector(34316)] = 202;
			handler[ProcessStream.ListVector(34403)] = 203;
			handler[ProcessStream.ListVector(34348)] = 204;
			handler[ProcessStream.ListVector(34361)] = 205;
			handler[ProcessStream.ListVector(34384)] = 206;
			handler[ProcessStream.ListVector(33636)] = 207;
			handler[ProcessStream.ListVector(34416)] = 208;
			handler[ProcessStream.ListVector(34484)] = 209;
			handler[ProcessStream.ListVector(34429)] = 210;
			handler[ProcessStream.ListVector(34442)] = 211;
			handler[ProcessStream.ListVector(34497)] = 212;
			handler[ProcessStream.ListVector(34465)] = 213;
			handler[ProcessStream.ListVector(33498)] = 214;
			handler[ProcessStream.ListVector(33318)] = 215;
			handler[ProcessStream.ListVector(34578)] = 216;
			handler[ProcessStream.ListVector(34523)] = 217;
			handler[ProcessStream.ListVector(34536)] = 218;
			handler[ProcessStream.ListVector(34559)] = 219;
			handler[ProcessStream.ListVector(34591)] = 220;
			handler[ProcessStream.ListVector(33543)] = 221;
			handler[ProcessStream.ListVector(34604)] = 222;
			// After this last entry, the largest position in handler is 223, so the default table
			// read through handler needs at least 224 slots.
			handler[ProcessStream.ListVector(33625)] = 223;
		}
	}
} 
