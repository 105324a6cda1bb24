/*
 * Encodes Code 128 data by picking, symbol by symbol, among the tables of fresh codeA, codeB and
 * codeC encoder instances. Each emitted symbol's entry is recorded in activeLock under a key of
 * its own. GetDataToEncode clears and rebuilds activeLock and sets startSymbol and stopSymbol. It
 * also builds the key string while keeping a running position-weighted sum, and stores in
 * checkSumSymbolOffset the distance from the final sum to the key it registered for the checksum
 * entry. GetCheckSumSymbols calls GetDataToEncode again, recomputes the sum mod 103 from the
 * rebuilt entries, and adds that offset in mixed mode. GetFreeSymbol keeps keys distinct so that
 * one character can carry different tables' entries.
 */
using System.Text;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Mixed-table encoder by default. Subclasses set isMixedBarcode to false so that the checksum
    /// symbol is looked up by value.
    /// </summary>
    public class PdfCode128Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// When true, GetCheckSumSymbols adds checkSumSymbolOffset to the sum; when false, it calls
        /// GetSymbolByValue. The constructors here assign it.
        /// </summary>
        protected bool isMixedBarcode;
        /// <summary>
        /// Distance from the checksum value to the key under which GetDataToEncode stored the
        /// checksum entry. It is 0 when (char)value was free and a multiple of 256 when
        /// GetFreeSymbol had to move it. The non-empty paths of GetDataToEncode set it.
        /// </summary>
        private int checkSumSymbolOffset;

        public PdfCode128Barcode()
        {
            // Both quiet zones start at 10.0; subclasses that chain to this constructor inherit
            // the value.
            QuietZones.Left = QuietZones.Right = 10.0;
            isMixedBarcode = true;
        }

        /// <summary>
        /// this() runs first, so the quiet zones and isMixedBarcode are set before Data is
        /// assigned.
        /// </summary>
        public PdfCode128Barcode(string data):this()
        {
            Data = data;
        }

        protected override void Initialize()
        {
            // GetDataToEncode overwrites stopSymbol on each call with codeA's or codeB's lastPath,
            // so 'ÿ' holds only until that rewrite. The single-table subclass keeps it.
            stopSymbol = 'ÿ';
            allowedSymbols = "(!\"#$%&'()*+,-./0123456789)";
            intercharacterGapSize = 0;
            // Enables GetCheckSumSymbols; when this is false, that method returns null.
            enableCheckSum = true;
            showCheckSum=false;
        }

        /// <summary>
        /// Result: the start entry's value plus each symbol's value times its 1-based position,
        /// taken mod 103 and then turned into one symbol.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
			    // In mixed mode this also rebuilds activeLock, startSymbol, stopSymbol and
			    // checkSumSymbolOffset, so the lookups below see this data's entries.
			    string dataToEncode = GetDataToEncode(data);
			    // The start entry's value enters the sum unweighted.
			    int checkSum = activeLock[startSymbol].DisconnectMemory;
                for (int i = 0; i < dataToEncode.Length; i++)
                {
				    // A character with no entry adds nothing but still uses up its position,
				    // because i advances regardless. In the mixed rewrite, each appended key gets
				    // an entry.
				    if(activeLock.ContainsKey(dataToEncode[i])){
					    checkSum+=activeLock[dataToEncode[i]].DisconnectMemory*(i+1);
				    }
                }
			    // Example: a start value of 105 with pair values 12 and 34 gives 105 + 12*1 + 34*2
			    // = 185, and 185 mod 103 = 82.
			    checkSum%=103;
			
			    char symString=(char)0;

                if (isMixedBarcode)
                {
				    // When this sum matches the one GetDataToEncode tracked, adding the offset
				    // lands on the registered key. For example, a result of 5 with (char)5 already
				    // taken was stored under 261 with offset 256, so 5 + 256 = 261.
				    symString=(char)(checkSum+checkSumSymbolOffset);
			    } 
                else 
                {
				    // Non-mixed subclasses keep their table keyed by plain characters, so the
				    // symbol is found from the value itself.
				    symString=GetSymbolByValue(checkSum);
			    }
			    return new char[]{symString};
            }
            else
            {
                // With the checksum disabled, this returns null rather than an empty array.
                return null;
            }
        }

        /// <summary>
        /// Rewrites the data into activeLock keys, one per output symbol: a data character, a digit
        /// pair, or a switch or shift character. It registers each key's entry along with start,
        /// stop and checksum entries. Empty and one-character input are returned unchanged.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
			// Running checksum: seeded with 103, 104 or 105 according to whether codeA, codeB or
			// codeC supplies the start symbol. Each appended symbol then adds its value times
			// stepCounter.
			int stepMeter=0;
            MivaFen.Win.ComponentSet item=null;
            // These instances supply the entries (GenerateMenuItem), the membership tests
            // (FreeTextFile), the start and stop keys and the by-value lookup. Entries are copied
            // from them into this activeLock.
            PdfCode128ABarcode codeA = new PdfCode128ABarcode();
            PdfCode128BBarcode codeB = new PdfCode128BBarcode();
            PdfCode128CBarcode codeC = new PdfCode128CBarcode();			
			// Each call starts from an empty table, so only this data's entries remain.
			// GetCheckSumSymbols relies on this because it calls the method again.
			activeLock.Clear();
            // Empty data: only codeA's start and stop entries and a '\0' entry are registered.
            if(string.IsNullOrEmpty(originalData))
            {
				startSymbol = codeA.lastFont;
				activeLock[codeA.lastFont] = codeA.GenerateMenuItem[codeA.lastFont];
				stopSymbol = codeA.lastPath;
				activeLock[codeA.lastPath] = codeA.GenerateMenuItem[codeA.lastPath];
                activeLock['\0'] = codeA.GenerateMenuItem['\0'];
                return "";
            }
			// One character: the data is returned unchanged, so the character is its own key.
			// codeA is chosen when it lists the character, whereas the multi-character path tests
			// codeB first.
			if(originalData.Length==1)
			{
                if (codeA.FreeTextFile.IndexOf(originalData[0]) != -1)
                {
					stepMeter=103;
					startSymbol = codeA.lastFont;
					activeLock[codeA.lastFont] = codeA.GenerateMenuItem[codeA.lastFont];
					stopSymbol = codeA.lastPath;
					activeLock[codeA.lastPath] = codeA.GenerateMenuItem[codeA.lastPath];
					activeLock[originalData[0]] = codeA.GenerateMenuItem[originalData[0]];
					item=codeA.GenerateMenuItem[originalData[0]];
					// Example: seed 103 plus a value of 33 at weight 1 gives 136, and 136 mod 103
					// = 33.
					stepMeter=(stepMeter+item.DisconnectMemory)%103;
					char sym=codeA.GetSymbolByValue(stepMeter);
					// The checksum key is picked after the data key is registered. If (char)33 is
					// the data character itself, it moves to 33 + 256 = 289 and the offset becomes
					// 256.
					char ret=GetFreeSymbol((char)stepMeter);
                    checkSumSymbolOffset = ret - stepMeter;
					activeLock[ret]=codeA.GenerateMenuItem[sym];
					return originalData;
                } 
                else 
                {
					// Same steps with codeB's start, stop and entries and a seed of 104; the
					// checksum symbol is also taken from codeB here.
					stepMeter=104;
					startSymbol = codeB.lastFont;
					activeLock[codeB.lastFont] = codeB.GenerateMenuItem[codeB.lastFont];
					stopSymbol = codeB.lastPath;
					activeLock[codeB.lastPath] = codeB.GenerateMenuItem[codeB.lastPath];
					activeLock[originalData[0]] = codeB.GenerateMenuItem[originalData[0]];
					item=codeB.GenerateMenuItem[originalData[0]];
					stepMeter=(stepMeter+item.DisconnectMemory)%103;
					char sym=codeB.GetSymbolByValue(stepMeter);
					char ret=GetFreeSymbol((char)stepMeter);
                    checkSumSymbolOffset = ret - stepMeter;
					activeLock[ret]=codeB.GenerateMenuItem[sym];
					return originalData;
				}
			}
            else
            {
            	// "BarcodeSymbology" reads codeA entries, "Template" reads codeB entries, and
            	// "BarcodeSubtype" reads codeC digit-pair entries.
            	string currentCode = "";
				int currentIndex = 0;
				StringBuilder newData = new StringBuilder();
				// Weight of the next appended symbol. It advances once per key added to newData,
				// shift and switch keys included, which matches the i+1 weight in
				// GetCheckSumSymbols.
				int stepCounter=1;
                // The length is at least 2 here, so originalData[1] is in range. Two leading
                // digits start in codeC. Otherwise the choice is, in order: both characters in
                // codeB, both in codeA, the first in codeB, else codeA.
                if (char.IsDigit(originalData[0]))
                {
			        if(char.IsDigit(originalData[1])){
						currentCode = "BarcodeSubtype";
						stepMeter=105;
						startSymbol = codeC.lastFont;
						activeLock[codeC.lastFont] = codeC.GenerateMenuItem[codeC.lastFont];
						// Digit pair to number: "42" gives 4*10 + 2 = 42. That number is the codeC
						// lookup key, and GetFreeSymbol turns it into the output key.
						char c=(char)((originalData[0]-'0')*10+(originalData[1]-'0'));
						char ch=GetFreeSymbol(c);
						activeLock[ch]=codeC.GenerateMenuItem[c];
						newData.Append(ch);
						currentIndex+=2;
						item=codeC.GenerateMenuItem[c];
						stepMeter+=item.DisconnectMemory*stepCounter;
						stepCounter++;
					} else if (codeB.FreeTextFile.IndexOf(originalData[0]) != -1 && 
						codeB.FreeTextFile.IndexOf(originalData[1]) != -1)
                    {
						// Both leading characters fit codeB, so both are emitted from codeB with
						// weights 1 and 2.
						currentCode = "Template";
						stepMeter=104;
						startSymbol = codeB.lastFont;
						activeLock[codeB.lastFont] = codeB.GenerateMenuItem[codeB.lastFont];
						char chA=GetFreeSymbol(originalData[0]);
						activeLock[chA]=codeB.GenerateMenuItem[originalData[0]];
						newData.Append(chA);
						char chB=GetFreeSymbol(originalData[1]);
						activeLock[chB]=codeB.GenerateMenuItem[originalData[1]];
						newData.Append(chB);
						currentIndex+=2;
						item=codeB.GenerateMenuItem[originalData[0]];
						stepMeter+=item.DisconnectMemory*stepCounter;
						stepCounter++;
						item=codeB.GenerateMenuItem[originalData[1]];
						stepMeter+=item.DisconnectMemory*stepCounter;
						stepCounter++;
					} else if (codeA.FreeTextFile.IndexOf(originalData[0]) != -1 && 
						codeA.FreeTextFile.IndexOf(originalData[1]) != -1)
                    {
						currentCode = "BarcodeSymbology";
						stepMeter=103;
						startSymbol = codeA.lastFont;
						activeLock[codeA.lastFont] = codeA.GenerateMenuItem[codeA.lastFont];
						char chA=GetFreeSymbol(originalData[0]);
						activeLock[chA]=codeA.GenerateMenuItem[originalData[0]];
						newData.Append(chA);
						char chB=GetFreeSymbol(originalData[1]);
						activeLock[chB]=codeA.GenerateMenuItem[originalData[1]];
						newData.Append(chB);
						currentIndex+=2;
						item=codeA.GenerateMenuItem[originalData[0]];
						stepMeter+=item.DisconnectMemory*stepCounter;
						stepCounter++;
						item=codeA.GenerateMenuItem[originalData[1]];
						stepMeter+=item.DisconnectMemory*stepCounter;
						stepCounter++;
					} else if (codeB.FreeTextFile.IndexOf(originalData[0]) != -1)
                    {
						// Only the first character is taken here; the loop decides how the second
						// is encoded.
						currentCode = "Template";
						stepMeter=104;
						startSymbol = codeB.lastFont;
						activeLock[codeB.lastFont] = codeB.GenerateMenuItem[codeB.lastFont];
						char chA=GetFreeSymbol(originalData[0]);
						activeLock[chA]=codeB.GenerateMenuItem[originalData[0]];
						newData.Append(chA);
						currentIndex++;
						item=codeB.GenerateMenuItem[originalData[0]];
						stepMeter+=item.DisconnectMemory*stepCounter;
						stepCounter++;
					} else {
						currentCode = "BarcodeSymbology";
						stepMeter=103;
						startSymbol = codeA.lastFont;
						activeLock[codeA.lastFont] = codeA.GenerateMenuItem[codeA.lastFont];
						char ch=GetFreeSymbol(originalData[0]);
						activeLock[ch]=codeA.GenerateMenuItem[originalData[0]];
						newData.Append(ch);
						currentIndex++;
						item=codeA.GenerateMenuItem[originalData[0]];
						stepMeter+=item.DisconnectMemory*stepCounter;
						stepCounter++;
					}
				} 
                else if (codeB.FreeTextFile.IndexOf(originalData[0]) != -1 && 
                    codeB.FreeTextFile.IndexOf(originalData[1]) != -1)
                {
                	currentCode = "Template";
					stepMeter=104;
					startSymbol = codeB.lastFont;
					activeLock[codeB.lastFont] = codeB.GenerateMenuItem[codeB.lastFont];
					char chA=GetFreeSymbol(originalData[0]);
					activeLock[chA]=codeB.GenerateMenuItem[originalData[0]];
					newData.Append(chA);
					char chB=GetFreeSymbol(originalData[1]);
					activeLock[chB]=codeB.GenerateMenuItem[originalData[1]];
					newData.Append(chB);
					currentIndex+=2;
					item=codeB.GenerateMenuItem[originalData[0]];
					stepMeter+=item.DisconnectMemory*stepCounter;
					stepCounter++;
					item=codeB.GenerateMenuItem[originalData[1]];
					stepMeter+=item.DisconnectMemory*stepCounter;
					stepCounter++;
                } 
                else if(codeA.FreeTextFile.IndexOf(originalData[0]) != -1 && 
                    codeA.FreeTextFile.IndexOf(originalData[1]) != -1)
                {
                	currentCode = "BarcodeSymbology";
					stepMeter=103;
					startSymbol = codeA.lastFont;
					activeLock[codeA.lastFont] = codeA.GenerateMenuItem[codeA.lastFont];
					char chA=GetFreeSymbol(originalData[0]);
					activeLock[chA]=codeA.GenerateMenuItem[originalData[0]];
					newData.Append(chA);
					char chB=GetFreeSymbol(originalData[1]);
					activeLock[chB]=codeA.GenerateMenuItem[originalData[1]];
					newData.Append(chB);
					currentIndex+=2;
					item=codeA.GenerateMenuItem[originalData[0]];
					stepMeter+=item.DisconnectMemory*stepCounter;
					stepCounter++;
					item=codeA.GenerateMenuItem[originalData[1]];
					stepMeter+=item.DisconnectMemory*stepCounter;
					stepCounter++;
                } 
                else if (codeB.FreeTextFile.IndexOf(originalData[0]) != -1)
                {
                	currentCode = "Template";
					stepMeter=104;
					startSymbol = codeB.lastFont;
					activeLock[codeB.lastFont] = codeB.GenerateMenuItem[codeB.lastFont];
					char ch=GetFreeSymbol(originalData[0]);
					activeLock[ch]=codeB.GenerateMenuItem[originalData[0]];
					newData.Append(ch);
					currentIndex++;
					item=codeB.GenerateMenuItem[originalData[0]];
					stepMeter+=item.DisconnectMemory*stepCounter;
					stepCounter++;
                } 
                else 
                {
                	currentCode = "BarcodeSymbology";
					stepMeter=103;
					startSymbol = codeA.lastFont;
					activeLock[codeA.lastFont] = codeA.GenerateMenuItem[codeA.lastFont];
					char ch=GetFreeSymbol(originalData[0]);
					activeLock[ch]=codeA.GenerateMenuItem[originalData[0]];
					newData.Append(ch);
					currentIndex++;
					item=codeA.GenerateMenuItem[originalData[0]];
					stepMeter+=item.DisconnectMemory*stepCounter;
					stepCounter++;
				}
				// Each pass does one of two things. It may append a switch key and continue
				// without advancing currentIndex, so the next pass encodes the same character in
				// the new table. Otherwise it appends output and advances.
				while (currentIndex < originalData.Length) 
                {
				    if (currentCode == "BarcodeSymbology") 
                    {
				    	// Counts the digit run starting at currentIndex. For example, "12a" gives
				    	// i = 2 and stays single characters, while "1234" gives 4 and switches to
				    	// pairs.
				    	int i=0;
				    	for(i=0; currentIndex+i < originalData.Length; i++){
				    		if(!char.IsDigit(originalData[currentIndex+i])){
				    			break;
				    		}
				    	}
					    if (i >= 4) 
                        {
						    currentCode= "BarcodeSubtype";
						    // Switch into pair mode using codeA's 'ü' entry; the digits themselves
						    // are consumed by the next passes.
						    newData.Append('ü');
						    activeLock['ü']=codeA.GenerateMenuItem['ü'];
						    item=codeA.GenerateMenuItem['ü'];
						    stepMeter+=item.DisconnectMemory*stepCounter;
						    stepCounter++;
						    continue;
					    }						
                        // A character listed by codeA is emitted directly with the current weight.
                        if (codeA.FreeTextFile.IndexOf(originalData[currentIndex]) != -1) 
                        {
						    char ch=GetFreeSymbol(originalData[currentIndex]);
						    newData.Append(ch);
						    activeLock[ch]=codeA.GenerateMenuItem[originalData[currentIndex]];
						    item=codeA.GenerateMenuItem[originalData[currentIndex]];
						    stepMeter+=item.DisconnectMemory*stepCounter;
						    stepCounter++;
						    currentIndex++;
					    } 
                        else if (codeB.FreeTextFile.IndexOf(originalData[currentIndex]) != -1) 
                        {
						    // A codeB character followed by another codeB character switches with
						    // 'û'. A lone one, or one at the end, is emitted as 'ô' plus the
						    // character from codeB's table, and the mode stays codeA.
						    if (currentIndex + 1 < originalData.Length) 
                            {
							    if (codeB.FreeTextFile.IndexOf(originalData[currentIndex + 1]) != -1) 
                                {
						    		currentCode = "Template";
					    			newData.Append('û');
					    			activeLock['û']=codeA.GenerateMenuItem['û'];
					    			item=codeA.GenerateMenuItem['û'];
						    		stepMeter+=item.DisconnectMemory*stepCounter;
						    		stepCounter++;
									continue;
								}								 
						    }							
					    	// The shift and the character each take a weight; at stepCounter 3
					    	// they get 3 and 4.
					    	newData.Append('ô');
						    activeLock['ô']=codeA.GenerateMenuItem['ô'];
						    char ch=GetFreeSymbol(originalData[currentIndex]);
						    newData.Append(ch);
						    activeLock[ch]=codeB.GenerateMenuItem[originalData[currentIndex]];
						    item=codeA.GenerateMenuItem['ô'];
						    stepMeter+=item.DisconnectMemory*stepCounter;
						    stepCounter++;
						    item=codeB.GenerateMenuItem[originalData[currentIndex]];
						    stepMeter+=item.DisconnectMemory*stepCounter;
						    stepCounter++;
						    currentIndex++;
					    }
				    } 
                    else if (currentCode == "Template") 
                    {
					    // Same digit-run count as in codeA mode; four or more digits switch to
					    // pairs through codeB's 'ü' entry.
					    int i=0;
					    while (currentIndex + i < originalData.Length) 
                        {
					    	if(!char.IsDigit(originalData[currentIndex+i])){
					    		break;
					    	}
					    	i++;
					    }					
					    if (i >= 4) 
                        {
						    currentCode = "BarcodeSubtype";
						    newData.Append('ü');
						    activeLock['ü']=codeB.GenerateMenuItem['ü'];
						    item=codeB.GenerateMenuItem['ü'];
						    stepMeter+=item.DisconnectMemory*stepCounter;
						    stepCounter++;
						    continue;
					    } 
                        else if (codeB.FreeTextFile.IndexOf(originalData[currentIndex]) != -1) 
                        {
						    char ch=GetFreeSymbol(originalData[currentIndex]);
						    newData.Append(ch);
						    activeLock[ch]=codeB.GenerateMenuItem[originalData[currentIndex]];
						    item=codeB.GenerateMenuItem[originalData[currentIndex]];
						    stepMeter+=item.DisconnectMemory*stepCounter;
						    stepCounter++;
						    currentIndex++;
					    } 
                        else if (codeA.FreeTextFile.IndexOf(originalData[currentIndex]) != -1) 
                        {
						    // Mirrors the codeA case: two codeA characters switch with 'ú', while
						    // a single one is shifted with 'ô' and the mode stays codeB.
						    if (currentIndex + 1 < originalData.Length) 
                            {
							    if (codeA.FreeTextFile.IndexOf(originalData[currentIndex + 1]) != -1) 
                                {
						    		currentCode = "BarcodeSymbology";
					    			newData.Append('ú');
					    			activeLock['ú']=codeB.GenerateMenuItem['ú'];
					    			item=codeB.GenerateMenuItem['ú'];
						    		stepMeter+=item.DisconnectMemory*stepCounter;
						    		stepCounter++;
					   				continue;
								}								
						    }							
						    newData.Append('ô');
						    activeLock['ô']=codeB.GenerateMenuItem['ô'];
						    char ch=GetFreeSymbol(originalData[currentIndex]);							
						    newData.Append(ch);
						    activeLock[ch]=codeA.GenerateMenuItem[originalData[currentIndex]];
						    item=codeB.GenerateMenuItem['ô'];
						    stepMeter+=item.DisconnectMemory*stepCounter;
						    stepCounter++;
						    item=codeA.GenerateMenuItem[originalData[currentIndex]];
						    stepMeter+=item.DisconnectMemory*stepCounter;
						    stepCounter++;
						    currentIndex++;
					    }
				    } 
                    else if (currentCode == "BarcodeSubtype") 
                    {
						// Two digits are consumed per symbol. In "12345", pairs 12 and 34 are
						// emitted, then '5' fails currentIndex + 1 < Length and goes to the
						// fallback below.
						if (currentIndex + 1 < originalData.Length) 
                        {
							if(char.IsDigit(originalData[currentIndex])){							
								if(char.IsDigit(originalData[currentIndex + 1])) {
									char c=(char)(((originalData[currentIndex]-'0')*10)+(originalData[currentIndex + 1]-'0'));
									char ch=GetFreeSymbol(c);
									activeLock[ch]=codeC.GenerateMenuItem[c];
									newData.Append(ch);
									currentIndex += 2;
									item=codeC.GenerateMenuItem[c];
									stepMeter+=item.DisconnectMemory*stepCounter;
									stepCounter++;
									continue;
								}
							}
						}
						// With two or more characters left but no digit pair, both characters in
						// codeB switch to codeB; otherwise a current character listed by codeA
						// switches to codeA.
						if (currentIndex + 1 < originalData.Length) 
                        {
							if (codeB.FreeTextFile.IndexOf(originalData[currentIndex]) != -1) 
                            {
								if (codeB.FreeTextFile.IndexOf(originalData[currentIndex + 1]) != -1) 
                                {
					    			currentCode = "Template";
					    			newData.Append('û');
					    			activeLock['û']=codeC.GenerateMenuItem['û'];
					    			item=codeC.GenerateMenuItem['û'];
						    		stepMeter+=item.DisconnectMemory*stepCounter;
						    		stepCounter++;
					    			continue;
								}
							}
							if (codeA.FreeTextFile.IndexOf(originalData[currentIndex]) != -1)
                            {
								if (codeA.FreeTextFile.IndexOf(originalData[currentIndex]) != -1) 
                                {
					    			currentCode = "BarcodeSymbology";
					    			newData.Append('ú');
					    			activeLock['ú']=codeC.GenerateMenuItem['ú'];
					    			item=codeC.GenerateMenuItem['ú'];
						    		stepMeter+=item.DisconnectMemory*stepCounter;
						    		stepCounter++;
					    			continue;
								}
							}
						}
						// Last character, or one matched by neither test above: 'û' if codeB lists
						// it, otherwise 'ú'. currentIndex stays put, so the next pass emits the
						// character in the new mode.
						if (codeB.FreeTextFile.IndexOf(originalData[currentIndex]) != -1)
                        {
					    	currentCode = "Template";
					    	newData.Append('û');
					    	activeLock['û']=codeC.GenerateMenuItem['û'];
					    	item=codeC.GenerateMenuItem['û'];
					    	stepMeter+=item.DisconnectMemory*stepCounter;
					    	stepCounter++;
					    } 
                        else 
                        {
					    	currentCode = "BarcodeSymbology";
					    	newData.Append('ú');
					    	activeLock['ú']=codeC.GenerateMenuItem['ú'];
					    	item=codeC.GenerateMenuItem['ú'];
					    	stepMeter+=item.DisconnectMemory*stepCounter;
					    	stepCounter++;
					    }
				    }
			    }
                // Closes the sum. On this path the checksum entry comes from codeA's table and the
                // stop from codeA, whichever table started.
                stepMeter %= 103;
			    char symString=codeA.GetSymbolByValue(stepMeter);
			    char rets=GetFreeSymbol((char)stepMeter);
                // For example, stepMeter 82 with (char)82 already a key gives rets = 338 and an
                // offset of 256.
                checkSumSymbolOffset = rets - stepMeter;
			    activeLock[rets]=codeA.GenerateMenuItem[symString];
			    stopSymbol = codeA.lastPath;
			    activeLock[codeA.lastPath] = codeA.GenerateMenuItem[codeA.lastPath];
			    return newData.ToString();
		    }
        }

        /// <summary>
        /// Returns the first character not yet a key in activeLock, stepping by 256: if 'A' (65) is
        /// taken it tries 321, then 577. Callers register the key right away, so repeats of one
        /// character get separate keys, each holding its own table's entry.
        /// </summary>
        private char GetFreeSymbol(char symbol)
        {
        	while(activeLock.ContainsKey(symbol)){
        		symbol+=(char)256;
        	}
        	return symbol;
        }
    }
}
