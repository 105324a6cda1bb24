/*
 * Resolves a name, after SearchAction normalizes it against the dataHeader rows, to one of
 * fourteen table pairs. Each pair is a dictionary from name to slot plus an array indexed by those
 * slots, and per-code questions are answered through the chosen pair. EditCommand stores the pair
 * on the instance, so it must run before HideStub, which turns a code below 256 into a name via
 * reasonHeader and then into a byte array. InsertDevice makes the same selection statically and
 * flattens all 256 codes into one triple table. ResolveContext fills parentAddress, the dictionary
 * used by the first and default branch.
 */
using System;
using System.Drawing;
using System.Text;
namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class FunctionProvider:OptionsLoader
	{
	
		/// <summary>
		/// Selects the instance's current table pair from a name and resets the encoding state. The
		/// first character is always dropped before normalization, so an empty string makes
		/// Substring throw and null throws as well. SearchAction turns any name found in no
		/// dataHeader row into the value the first branch tests, so an unknown name takes that
		/// branch.
		/// </summary>
		internal void EditCommand(string activeValues)
		{
			activeValues=SearchAction(activeValues.Substring(1));
			// Each branch assigns a dictionary and the array its slots index, and the two belong
			// together: HideStub reads optionsLength at the slot it finds in wrapperHeader, so
			// mixing pairs would read unrelated entries.
			if(activeValues==ActivitySettings.TestLine(42341))
			{
				this.wrapperHeader=parentAddress;
				this.optionsLength=syncObjectInitialized;
			}
			else if(activeValues==ActivitySettings.TestLine(42360))
			{
				this.wrapperHeader=childCaption;
				this.optionsLength=variableID;
			}
			else if(activeValues==ActivitySettings.TestLine(42389))
			{
				this.wrapperHeader=idEnabled;
				this.optionsLength=nextKeywords;
			}
			else if(activeValues==ActivitySettings.TestLine(42432))
			{
				this.wrapperHeader=parentLog;
				this.optionsLength=logHeader;
			}
			else if(activeValues==ActivitySettings.TestLine(42467))
			{
				this.wrapperHeader=timerHandle;
				this.optionsLength=categoryPosition;
			}
			else if(activeValues==ActivitySettings.TestLine(42482))
			{
				this.wrapperHeader=nextCancel;
				this.optionsLength=variableToken;
			}
			else if(activeValues==ActivitySettings.TestLine(42507))
			{
				this.wrapperHeader=variableCache;
				this.optionsLength=optionsMap;
			}
			else if(activeValues==ActivitySettings.TestLine(42546))
			{
				this.wrapperHeader=urlAvailable;
				this.optionsLength=captionEnabled;
			}
			else if(activeValues==ActivitySettings.TestLine(42577))
			{
				this.wrapperHeader=cancelToken;
				this.optionsLength=userDataPosition;
			}
			else if(activeValues==ActivitySettings.TestLine(42600))
			{
				this.wrapperHeader=rootTimer;
				this.optionsLength=valuesPosition;
			}
			else if(activeValues==ActivitySettings.TestLine(42621))
			{
				this.wrapperHeader=windowMap;
				this.optionsLength=namesCount;
			}
			else if(activeValues==ActivitySettings.TestLine(42654))
			{
				this.wrapperHeader=nodeMap;
				this.optionsLength=logEnabled;
			}
			else if(activeValues==ActivitySettings.TestLine(42102))
			{
				this.wrapperHeader=childQuery;
				this.optionsLength=idID;
				// Only this branch and the next set UpdateOutline to 4 and record the matched name
				// in ShowDisk; the other twelve leave both fields as they were.
				UpdateOutline=4;
				ShowDisk=ActivitySettings.TestLine(42102);
			}
			else if(activeValues==ActivitySettings.TestLine(42115))
			{
				this.wrapperHeader=nextPath;
				this.optionsLength=pathCache;
				UpdateOutline=4;
				ShowDisk=ActivitySettings.TestLine(42115);
			}
			// The rest runs whatever the name is: a box built from 0,0,1,1 and a one-element
			// encoding record array replace any earlier values.
			nameEnabled=new MivaFen.Rendering.Core.BoundingBox(0,0,1,1);
			timerID=new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable a=new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			// Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP; here
			// it is paired with WinAnsi as the single-byte encoding.
			a.PlatformID=3;
			a.EncodingID=1;
			a.Encoding=MivaFen.Core.Encodings.PdfFontEncoding.WinAnsiEncoding;
			timerID[0]=a;
			wrapperToken=a;
		}

		/// <summary>
		/// Maps the Unicode en and em dashes and curly quotes to their single-byte codes: 8211 to
		/// 150, 8212 to 151, 8216
		/// to 145, 8217 to 146, 8220 to 147 and 8221 to 148. Any other value is returned unchanged,
		/// including values above 255.
		/// </summary>
		internal override int RebuildControl(int activeValues)
		{
			switch(activeValues)
			{
				case 8211:
					activeValues=150;
					break;
				case 8212:
					activeValues=151;
					break;
				case 8216:
					activeValues=145;
					break;
				case 8217:
					activeValues=146;
					break;
				case 8220:
					activeValues=147;
					break;
				case 8221:
					activeValues=148;
					break;
			}
			// For example, 8217 returns 146, and 146 itself also returns 146, so the Unicode quote
			// and its single-byte code end on the same value.
			return activeValues;
		}

		/// <summary>
		/// Builds a fresh VectorQueue over this provider on each call and lets it produce the glyph
		/// for the code and path; no queue is kept between calls.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition DisconnectComponent(int activeValues,double urlDisposed,MivaFen.Rendering.Core.ExtensibleGraphicPath keywordsMap)
		{
			var a=new VectorQueue(this);
			return a.TestLine(activeValues,keywordsMap);
		}

		/// <summary>
		/// Follows three steps through the pair chosen by the last EditCommand: code to name via
		/// reasonHeader, name to slot via wrapperHeader, slot to optionsLength. A code of 256 or
		/// more, an empty name slot, or a name missing from the dictionary all give null. A
		/// negative code reaches the array index and throws IndexOutOfRangeException.
		/// </summary>
		internal byte[] HideStub(int activeValues)
		{
			var a=(byte[])null;
			if(activeValues<256)
			{
				string b=null;
				b=reasonHeader[activeValues];
				if(b!=null)
				{
					int c=0;
					// TryGetValue sets c to 0 on a miss, but the guard keeps that 0 from indexing
					// optionsLength.
					if(this.wrapperHeader.TryGetValue(b,out c))
					{
						a=this.optionsLength[c];
					}
				}
			}
			return a;
		}

		/// <summary>
		/// Reverse lookup of a name in reasonHeader by linear scan; if a name occurs twice, the
		/// lowest slot wins. A name not present returns 0, the same value as a match at slot 0, so
		/// the result alone does not show whether the name was found.
		/// </summary>
		internal override int GenerateSelection(string activeValues)
		{
			int a=0;
			for(int b=0; b<reasonHeader.Length; b++)
			{
				if(reasonHeader[b]==activeValues)
				{
					a=b;
					break;
				}
			}
			return a;
		}

		/// <summary>
		/// Static counterpart of EditCommand. It selects an int array and a dictionary from the
		/// same fourteen names and returns 768 ints, three per code from 0 to 255: the code, the
		/// code again, and the array value at the slot its name resolves to. urlDisposed supplies
		/// the name for each code and must hold at least 256 entries. A code with no name, or whose
		/// name is not in the dictionary, gets 0.
		/// </summary>
		internal static int[] InsertDevice(string activeValues,string[] urlDisposed)
		{
			// These defaults match the first branch, so a normalized name equal to none of the
			// branch values still uses syncObjectList and parentAddress.
			int[] a=syncObjectList;
			var b=(int[])null;
			System.Collections.Generic.Dictionary<string,int> c=parentAddress;
			// As in EditCommand, the first character is always dropped, so a null or empty
			// argument throws.
			activeValues=SearchAction(activeValues.Substring(1));
			if(activeValues==ActivitySettings.TestLine(42341))
			{
				a=syncObjectList;
				c=parentAddress;
			}
			else if(activeValues==ActivitySettings.TestLine(42360))
			{
				a=containerCache;
				c=childCaption;
			}
			else if(activeValues==ActivitySettings.TestLine(42389))
			{
				a=colorHeader;
				c=idEnabled;
			}
			else if(activeValues==ActivitySettings.TestLine(42432))
			{
				a=filterAvailable;
				c=parentLog;
			}
			else if(activeValues==ActivitySettings.TestLine(42467))
			{
				a=rootVariable;
				c=timerHandle;
			}
			else if(activeValues==ActivitySettings.TestLine(42482))
			{
				a=logCache;
				c=nextCancel;
			}
			else if(activeValues==ActivitySettings.TestLine(42507))
			{
				a=previousColor;
				c=variableCache;
			}
			else if(activeValues==ActivitySettings.TestLine(42546))
			{
				a=optionsCache;
				c=urlAvailable;
			}
			else if(activeValues==ActivitySettings.TestLine(42577))
			{
				a=logToken;
				c=cancelToken;
			}
			else if(activeValues==ActivitySettings.TestLine(42600))
			{
				a=valuesToken;
				c=rootTimer;
			}
			else if(activeValues==ActivitySettings.TestLine(42621))
			{
				a=valuesList;
				c=windowMap;
			}
			else if(activeValues==ActivitySettings.TestLine(42654))
			{
				a=variableInstance;
				c=nodeMap;
			}
			else if(activeValues==ActivitySettings.TestLine(42102))
			{
				a=categoryInitialized;
				c=childQuery;
			}
			else if(activeValues==ActivitySettings.TestLine(42115))
			{
				a=currentColor;
				c=nextPath;
			}
			double d=0.0;
			// If the chosen branch's array is null, the method returns null instead of a table.
			if(a!=null)
			{
				b=new int[256 * 3];
				for(int e=0; e<256; e++)
				{
					// Reset on each pass so a code without a match records 0 rather than the
					// previous code's value.
					d=0.0;
					string f=urlDisposed[e];
					if(f!=null)
					{
						int g=0;
						if(c.TryGetValue(f,out g))
						{
							// The value comes from an int array, so casting it back to int when it
							// is stored is exact.
							d=a[g];
						}
					}
					// Worked example: for code 65, if its name resolves to slot 12 and a[12] is
					// 600, entries 195, 196 and 197 become 65, 65 and 600.
					b[3 * e]=e;
					b[3 * e + 1]=e;
					b[3 * e + 2]=(int)d;
				}
			}
			return b;
		}

		/// <summary>
		/// Tests whether a name appears in any row of dataHeader. First one character is dropped,
		/// but only when the name starts with the TestLine(1) value, unlike EditCommand, which
		/// always drops it. Then every occurrence of the TestLine(42679) value is removed before
		/// the rows are searched. Returns false when no row contains the result.
		/// </summary>
		internal static bool EnableRegistry(string activeValues)
		{
			if(activeValues.StartsWith(ActivitySettings.TestLine(1)))
			{
				activeValues=activeValues.Substring(1);
			}
			activeValues=activeValues.Replace(ActivitySettings.TestLine(42679),"");
			for(int a=0; a<dataHeader.Length; a++)
			{
				// Array.IndexOf uses default string equality, so the match is exact and
				// case-sensitive.
				if(System.Array.IndexOf(dataHeader[a],activeValues)!=-1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Normalizes a name to a canonical form. The TestLine(42679) value is stripped from it for
		/// matching only, and the first dataHeader row that contains the stripped text supplies its
		/// element 0 as the result. Rows are scanned in order and the loop stops at the first hit,
		/// so a name in two rows takes the earlier row's form. A name found in no row becomes the
		/// TestLine(42341) value, which both table selectors test first.
		/// </summary>
		internal static string SearchAction(string activeValues)
		{
			string a=activeValues;
			activeValues=activeValues.Replace(ActivitySettings.TestLine(42679),"");
			bool b=false;
			for(int c=0; c<dataHeader.Length; c++)
			{
				if(System.Array.IndexOf(dataHeader[c],activeValues)!=-1)
				{
					a=dataHeader[c][0];
					b=true;
					break;
				}
			}
			if(!b)
			{
				a=ActivitySettings.TestLine(42341);
			}
			return a;
		}

		#region Data

		/// <summary>
		/// Replaces parentAddress with a new dictionary mapping names to slots 0 through 223; any
		/// earlier dictionary is discarded, not merged. Entries are written with the indexer, so a
		/// key assigned twice keeps the slot from its last assignment.
		/// </summary>
		private static void ResolveContext()
		{
			parentAddress=new System.Collections.Generic.Dictionary<string,int>();
			// Slot numbers index the array paired with this dictionary (syncObjectInitialized in
			// EditCommand, syncObjectList in InsertDevice), so renumbering entries changes which
			// element each name reads.
			parentAddress[ActivitySettings.TestLine(30922)]=0;
			parentAddress[ActivitySettings.TestLine(30933)]=1;
			parentAddress[ActivitySettings.TestLine(30946)]=2;
			parentAddress[ActivitySettings.TestLine(30963)]=3;
			parentAddress[ActivitySettings.TestLine(30984)]=4;
			parentAddress[ActivitySettings.TestLine(30997)]=5;
			parentAddress[ActivitySettings.TestLine(31012)]=6;
			parentAddress[ActivitySettings.TestLine(31807)]=7;
			parentAddress[ActivitySettings.TestLine(31052)]=8;
			parentAddress[ActivitySettings.TestLine(31071)]=9;
			parentAddress[ActivitySettings.TestLine(31092)]=10;
			parentAddress[ActivitySettings.TestLine(31109)]=11;
			parentAddress[ActivitySettings.TestLine(31118)]=12;
			parentAddress[ActivitySettings.TestLine(31129)]=13;
			parentAddress[ActivitySettings.TestLine(31142)]=14;
			parentAddress[ActivitySettings.TestLine(31155)]=15;
			parentAddress[ActivitySettings.TestLine(31166)]=16;
			parentAddress[ActivitySettings.TestLine(31175)]=17;
			parentAddress[ActivitySettings.TestLine(31182)]=18;
			parentAddress[ActivitySettings.TestLine(31189)]=19;
			parentAddress[ActivitySettings.TestLine(31200)]=20;
			parentAddress[ActivitySettings.TestLine(31209)]=21;
			parentAddress[ActivitySettings.TestLine(31218)]=22;
			parentAddress[ActivitySettings.TestLine(31225)]=23;
			parentAddress[ActivitySettings.TestLine(31236)]=24;
			parentAddress[ActivitySettings.TestLine(31247)]=25;
			parentAddress[ActivitySettings.TestLine(31256)]=26;
			parentAddress[ActivitySettings.TestLine(31267)]=27;
			parentAddress[ActivitySettings.TestLine(31286)]=28;
			parentAddress[ActivitySettings.TestLine(31295)]=29;
			parentAddress[ActivitySettings.TestLine(31306)]=30;
			parentAddress[ActivitySettings.TestLine(31321)]=31;
			parentAddress[ActivitySettings.TestLine(31338)]=32;
			parentAddress[ActivitySettings.TestLine(31343)]=33;
			parentAddress[ActivitySettings.TestLine(31346)]=34;
			parentAddress[ActivitySettings.TestLine(31349)]=35;
			parentAddress[ActivitySettings.TestLine(31352)]=36;
			parentAddress[ActivitySettings.TestLine(31355)]=37;
			parentAddress[ActivitySettings.TestLine(31358)]=38;
			parentAddress[ActivitySettings.TestLine(31361)]=39;
			parentAddress[ActivitySettings.TestLine(166)]=40;
			parentAddress[ActivitySettings.TestLine(31364)]=41;
			parentAddress[ActivitySettings.TestLine(31367)]=42;
			parentAddress[ActivitySettings.TestLine(31370)]=43;
			parentAddress[ActivitySettings.TestLine(31373)]=44;
			parentAddress[ActivitySettings.TestLine(31376)]=45;
			parentAddress[ActivitySettings.TestLine(31379)]=46;
			parentAddress[ActivitySettings.TestLine(31382)]=47;
			parentAddress[ActivitySettings.TestLine(31385)]=48;
			parentAddress[ActivitySettings.TestLine(31388)]=49;
			parentAddress[ActivitySettings.TestLine(31391)]=50;
			parentAddress[ActivitySettings.TestLine(31394)]=51;
			parentAddress[ActivitySettings.TestLine(31397)]=52;
			parentAddress[ActivitySettings.TestLine(31400)]=53;
			parentAddress[ActivitySettings.TestLine(163)]=54;
			parentAddress[ActivitySettings.TestLine(31403)]=55;
			parentAddress[ActivitySettings.TestLine(31406)]=56;
			parentAddress[ActivitySettings.TestLine(31409)]=57;
			parentAddress[ActivitySettings.TestLine(31412)]=58;
			parentAddress[ActivitySettings.TestLine(31415)]=59;
			parentAddress[ActivitySettings.TestLine(31438)]=60;
			parentAddress[ActivitySettings.TestLine(31457)]=61;
			parentAddress[ActivitySettings.TestLine(31482)]=62;
			parentAddress[ActivitySettings.TestLine(31505)]=63;
			parentAddress[ActivitySettings.TestLine(32229)]=64;
			parentAddress[ActivitySettings.TestLine(31545)]=65;
			parentAddress[ActivitySettings.TestLine(31548)]=66;
			parentAddress[ActivitySettings.TestLine(31551)]=67;
			parentAddress[ActivitySettings.TestLine(31554)]=68;
			parentAddress[ActivitySettings.TestLine(31557)]=69;
			parentAddress[ActivitySettings.TestLine(31560)]=70;
			parentAddress[ActivitySettings.TestLine(31563)]=71;
			parentAddress[ActivitySettings.TestLine(31566)]=72;
			parentAddress[ActivitySettings.TestLine(31569)]=73;
			parentAddress[ActivitySettings.TestLine(31572)]=74;
			parentAddress[ActivitySettings.TestLine(31575)]=75;
			parentAddress[ActivitySettings.TestLine(31578)]=76;
			parentAddress[ActivitySettings.TestLine(31581)]=77;
			parentAddress[ActivitySettings.TestLine(31584)]=78;
			parentAddress[ActivitySettings.TestLine(31587)]=79;
			parentAddress[ActivitySettings.TestLine(31590)]=80;
			parentAddress[ActivitySettings.TestLine(31593)]=81;
			parentAddress[ActivitySettings.TestLine(31596)]=82;
			parentAddress[ActivitySettings.TestLine(31599)]=83;
			parentAddress[ActivitySettings.TestLine(31602)]=84;
			parentAddress[ActivitySettings.TestLine(31605)]=85;
			parentAddress[ActivitySettings.TestLine(31608)]=86;
			parentAddress[ActivitySettings.TestLine(31611)]=87;
			parentAddress[ActivitySettings.TestLine(31614)]=88;
			parentAddress[ActivitySettings.TestLine(31617)]=89;
			parentAddress[ActivitySettings.TestLine(31620)]=90;
			parentAddress[ActivitySettings.TestLine(31623)]=91;
			parentAddress[ActivitySettings.TestLine(31642)]=92;
			parentAddress[ActivitySettings.TestLine(31649)]=93;
			parentAddress[ActivitySettings.TestLine(31670)]=94;
			// The TestLine(32041) key is written again for slots 97, 109, 111, 112, 117 and 125;
			// after the last write it maps to 125.
			parentAddress[ActivitySettings.TestLine(32041)]=95;
			parentAddress[ActivitySettings.TestLine(38015)]=96;
			parentAddress[ActivitySettings.TestLine(32041)]=97;
			parentAddress[ActivitySettings.TestLine(32054)]=98;
			parentAddress[ActivitySettings.TestLine(31762)]=99;
			parentAddress[ActivitySettings.TestLine(32083)]=100;
			parentAddress[ActivitySettings.TestLine(32164)]=101;
			parentAddress[ActivitySettings.TestLine(31961)]=102;
			parentAddress[ActivitySettings.TestLine(31974)]=103;
			parentAddress[ActivitySettings.TestLine(32251)]=104;
			parentAddress[ActivitySettings.TestLine(32181)]=105;
			parentAddress[ActivitySettings.TestLine(33275)]=106;
			parentAddress[ActivitySettings.TestLine(31882)]=107;
			parentAddress[ActivitySettings.TestLine(32483)]=108;
			parentAddress[ActivitySettings.TestLine(32041)]=109;
			parentAddress[ActivitySettings.TestLine(33388)]=110;
			parentAddress[ActivitySettings.TestLine(32041)]=111;
			parentAddress[ActivitySettings.TestLine(32041)]=112;
			parentAddress[ActivitySettings.TestLine(31526)]=113;
			parentAddress[ActivitySettings.TestLine(31031)]=114;
			parentAddress[ActivitySettings.TestLine(31830)]=115;
			parentAddress[ActivitySettings.TestLine(32108)]=116;
			parentAddress[ActivitySettings.TestLine(32041)]=117;
			parentAddress[ActivitySettings.TestLine(31948)]=118;
			parentAddress[ActivitySettings.TestLine(32416)]=119;
			parentAddress[ActivitySettings.TestLine(32272)]=120;
			parentAddress[ActivitySettings.TestLine(32636)]=121;
			parentAddress[ActivitySettings.TestLine(33740)]=122;
			parentAddress[ActivitySettings.TestLine(31909)]=123;
			parentAddress[ActivitySettings.TestLine(32561)]=124;
			parentAddress[ActivitySettings.TestLine(32041)]=125;
			parentAddress[ActivitySettings.TestLine(33853)]=126;
			parentAddress[ActivitySettings.TestLine(33369)]=127;
			parentAddress[ActivitySettings.TestLine(31691)]=128;
			parentAddress[ActivitySettings.TestLine(31712)]=129;
			parentAddress[ActivitySettings.TestLine(31721)]=130;
			parentAddress[ActivitySettings.TestLine(31790)]=131;
			parentAddress[ActivitySettings.TestLine(31755)]=132;
			parentAddress[ActivitySettings.TestLine(32741)]=133;
			parentAddress[ActivitySettings.TestLine(31775)]=134;
			parentAddress[ActivitySettings.TestLine(32326)]=135;
			parentAddress[ActivitySettings.TestLine(32917)]=136;
			parentAddress[ActivitySettings.TestLine(32434)]=137;
			parentAddress[ActivitySettings.TestLine(31855)]=138;
			parentAddress[ActivitySettings.TestLine(32610)]=139;
			// This key was first written with slot 13; this later write leaves it mapped to 140.
			parentAddress[ActivitySettings.TestLine(31129)]=140;
			parentAddress[ActivitySettings.TestLine(32834)]=141;
			parentAddress[ActivitySettings.TestLine(32283)]=142;
			parentAddress[ActivitySettings.TestLine(32760)]=143;
			parentAddress[ActivitySettings.TestLine(32677)]=144;
			parentAddress[ActivitySettings.TestLine(32811)]=145;
			parentAddress[ActivitySettings.TestLine(32890)]=146;
			parentAddress[ActivitySettings.TestLine(32240)]=147;
			parentAddress[ActivitySettings.TestLine(32631)]=148;
			parentAddress[ActivitySettings.TestLine(32022)]=149;
			parentAddress[ActivitySettings.TestLine(31993)]=150;
			parentAddress[ActivitySettings.TestLine(32352)]=151;
			parentAddress[ActivitySettings.TestLine(32587)]=152;
			parentAddress[ActivitySettings.TestLine(32488)]=153;
			parentAddress[ActivitySettings.TestLine(32135)]=154;
			parentAddress[ActivitySettings.TestLine(32707)]=155;
			parentAddress[ActivitySettings.TestLine(32662)]=156;
			parentAddress[ActivitySettings.TestLine(32784)]=157;
			parentAddress[ActivitySettings.TestLine(32204)]=158;
			parentAddress[ActivitySettings.TestLine(32991)]=159;
			parentAddress[ActivitySettings.TestLine(32936)]=160;
			parentAddress[ActivitySettings.TestLine(32949)]=161;
			parentAddress[ActivitySettings.TestLine(33015)]=162;
			parentAddress[ActivitySettings.TestLine(32972)]=163;
			parentAddress[ActivitySettings.TestLine(33004)]=164;
			parentAddress[ActivitySettings.TestLine(32429)]=165;
			parentAddress[ActivitySettings.TestLine(33028)]=166;
			parentAddress[ActivitySettings.TestLine(33100)]=167;
			parentAddress[ActivitySettings.TestLine(33045)]=168;
			parentAddress[ActivitySettings.TestLine(33058)]=169;
			parentAddress[ActivitySettings.TestLine(33081)]=170;
			parentAddress[ActivitySettings.TestLine(33168)]=171;
			parentAddress[ActivitySettings.TestLine(33113)]=172;
			parentAddress[ActivitySettings.TestLine(33126)]=173;
			parentAddress[ActivitySettings.TestLine(33149)]=174;
			parentAddress[ActivitySettings.TestLine(32655)]=175;
			parentAddress[ActivitySettings.TestLine(33181)]=176;
			parentAddress[ActivitySettings.TestLine(33249)]=177;
			parentAddress[ActivitySettings.TestLine(33194)]=178;
			parentAddress[ActivitySettings.TestLine(33207)]=179;
			parentAddress[ActivitySettings.TestLine(33262)]=180;
			parentAddress[ActivitySettings.TestLine(33230)]=181;
			parentAddress[ActivitySettings.TestLine(32873)]=182;
			parentAddress[ActivitySettings.TestLine(32470)]=183;
			parentAddress[ActivitySettings.TestLine(33343)]=184;
			parentAddress[ActivitySettings.TestLine(33288)]=185;
			parentAddress[ActivitySettings.TestLine(33301)]=186;
			parentAddress[ActivitySettings.TestLine(33324)]=187;
			parentAddress[ActivitySettings.TestLine(33356)]=188;
			parentAddress[ActivitySettings.TestLine(32696)]=189;
			parentAddress[ActivitySettings.TestLine(32566)]=190;
			parentAddress[ActivitySettings.TestLine(33456)]=191;
			parentAddress[ActivitySettings.TestLine(33401)]=192;
			parentAddress[ActivitySettings.TestLine(33414)]=193;
			parentAddress[ActivitySettings.TestLine(33480)]=194;
			parentAddress[ActivitySettings.TestLine(33437)]=195;
			parentAddress[ActivitySettings.TestLine(33469)]=196;
			parentAddress[ActivitySettings.TestLine(32513)]=197;
			parentAddress[ActivitySettings.TestLine(33493)]=198;
			parentAddress[ActivitySettings.TestLine(33565)]=199;
			parentAddress[ActivitySettings.TestLine(33510)]=200;
			parentAddress[ActivitySettings.TestLine(33523)]=201;
			parentAddress[ActivitySettings.TestLine(33546)]=202;
			parentAddress[ActivitySettings.TestLine(33633)]=203;
			parentAddress[ActivitySettings.TestLine(33578)]=204;
			parentAddress[ActivitySettings.TestLine(33591)]=205;
			parentAddress[ActivitySettings.TestLine(33614)]=206;
			parentAddress[ActivitySettings.TestLine(32866)]=207;
			parentAddress[ActivitySettings.TestLine(33646)]=208;
			parentAddress[ActivitySettings.TestLine(33714)]=209;
			parentAddress[ActivitySettings.TestLine(33659)]=210;
			parentAddress[ActivitySettings.TestLine(33672)]=211;
			parentAddress[ActivitySettings.TestLine(33727)]=212;
			parentAddress[ActivitySettings.TestLine(33695)]=213;
			parentAddress[ActivitySettings.TestLine(32728)]=214;
			parentAddress[ActivitySettings.TestLine(32548)]=215;
			parentAddress[ActivitySettings.TestLine(33808)]=216;
			parentAddress[ActivitySettings.TestLine(33753)]=217;
			parentAddress[ActivitySettings.TestLine(33766)]=218;
			parentAddress[ActivitySettings.TestLine(33789)]=219;
			parentAddress[ActivitySettings.TestLine(33821)]=220;
			parentAddress[ActivitySettings.TestLine(32773)]=221;
			parentAddress[ActivitySettings.TestLine(33834)]=222;
			// The highest slot is 223, so an array paired with this dictionary needs at least 224
			// elements for every slot to index it.
			parentAddress[ActivitySettings.TestLine(32855)]=223;
		}
		#endregion

	}

}
