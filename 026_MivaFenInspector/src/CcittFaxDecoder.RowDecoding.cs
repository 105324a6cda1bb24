using System.IO;
namespace MivaFen.Inspector{internal partial class CcittFaxDecoder{
#region Implementation
/// <summary>
/// Reset resets the whole decoder state, meaning the bit buffer, its fill counter, the row
/// position, the current colour flag and the mode. Call it before a new image so no bits carry
/// over. SkipBits consumes count bits by shifting them out of the top of bitBuffer and
/// adding count to usedBits, which FillBitBuffer later uses to decide how many bytes to refill.
/// </summary>
internal void Reset(){lockMap=PaneManagerContextEditor.SaveLine(1810127);usedBits=PaneManagerContextEditor.SaveLine(1810131);bitBuffer=(uint)PaneManagerContextEditor.SaveLine(1810135);position=PaneManagerContextEditor.SaveLine(1810139);logHeader=PaneManagerContextEditor.SaveLine(1810143)!=0;categoryEnabled=PaneManagerContextEditor.SaveLine(1810147);}void SkipBits(int count){bitBuffer=bitBuffer << (count & PaneManagerContextEditor.SaveLine(1810151));usedBits+=count;}
#endregion
/// <summary>
/// Returns the single bit at pixel position bitPos in the row starting at offset. The high bits of
/// bitPos select the byte, and the low bits select the bit counted from the most significant end.
/// </summary>
static int GetBit(byte[]buffer,int offset,int bitPos)=>buffer[offset+(bitPos >> PaneManagerContextEditor.SaveLine(1809955))]>>(PaneManagerContextEditor.SaveLine(1809959)-(bitPos & PaneManagerContextEditor.SaveLine(1809963)) & PaneManagerContextEditor.SaveLine(1809967)) & PaneManagerContextEditor.SaveLine(1809971);
#pragma warning disable
/// <summary>
/// Scans from start for the next pixel whose bit differs from the one before it, returning its
/// position clamped to end. If offset is past the buffer it returns end. current ^ (current
/// &gt;&gt; k) marks transitions inside a byte, and variableCollection maps those marks to a bit
/// index. The loop carries the last bit of the previous byte in, so a change that falls on a byte
/// boundary is still found.
/// </summary>
static int FindNextChange(byte[]buffer,int offset,int start,int end){if((offset<buffer.Length?1:0) ==PaneManagerContextEditor.SaveLine(1809975))return end;int mask;if(start<PaneManagerContextEditor.SaveLine(1809979)){start=PaneManagerContextEditor.SaveLine(1809983);mask=PaneManagerContextEditor.SaveLine(1809987);}else{mask=currentUrl[start & PaneManagerContextEditor.SaveLine(1809991)];}int lastByte=end >> PaneManagerContextEditor.SaveLine(1809995);start=start >> PaneManagerContextEditor.SaveLine(1809999);int current=buffer[start];int bits=current^current >> PaneManagerContextEditor.SaveLine(1810003);bits&=mask;if((start<lastByte?1:0) ==PaneManagerContextEditor.SaveLine(1810007)){start=(start << PaneManagerContextEditor.SaveLine(1810011))+variableCollection[bits];if(start>end){start=end;}return start;}while(bits==PaneManagerContextEditor.SaveLine(1810055)){if((((start=start+PaneManagerContextEditor.SaveLine(1810015))<lastByte?1:0) ==PaneManagerContextEditor.SaveLine(1810019))){if(start << PaneManagerContextEditor.SaveLine(1810023)==end)return end;bits=current & PaneManagerContextEditor.SaveLine(1810027);current=buffer[start];bits=bits << PaneManagerContextEditor.SaveLine(1810031)^current^current >> PaneManagerContextEditor.SaveLine(1810035);start=(start << PaneManagerContextEditor.SaveLine(1810039))+variableCollection[bits];if(start>end) start=end;return start;}bits=current & PaneManagerContextEditor.SaveLine(1810043);current=buffer[start];bits=bits << PaneManagerContextEditor.SaveLine(1810047)^current^current >> PaneManagerContextEditor.SaveLine(1810051);}return(start << PaneManagerContextEditor.SaveLine(1810059))+variableCollection[bits];}
#pragma warning restore
/// <summary>
/// Finds the next changing pixel after start on the reference row whose new colour is the opposite
/// of color. If the first change found has the wrong colour it searches once more. An out-of-range
/// offset or an empty range gives end. When start is at the row beginning and color is set, the
/// search restarts from a fixed position so the first pixel can count as a change.
/// </summary>
static int FindOppositeChange(byte[]buffer,int offset,int start,int end,int color){if((byte)(offset>=buffer.Length?PaneManagerContextEditor.SaveLine(1810067):(start<end?1:0) ==PaneManagerContextEditor.SaveLine(1810063)?1:0) !=0)return end;start=FindNextChange(buffer,offset,!(start <= PaneManagerContextEditor.SaveLine(1810071) && color != 0)?start:PaneManagerContextEditor.SaveLine(1810075),end);if((byte)(start>=end?PaneManagerContextEditor.SaveLine(1810083) :(GetBit(buffer,offset,start)==color?1:0) ==PaneManagerContextEditor.SaveLine(1810079)?1:0) !=0)start=FindNextChange(buffer,offset,start,end);return start;}
#pragma warning disable
/// <summary>
/// Sets every bit in [start, end) of the row to 1 with OR. Bits are never cleared, so the row must
/// be blank before decoding. An empty or reversed range writes nothing. Partial first and last
/// bytes are masked through managerEnabled and idAvailable, while the whole bytes between them are
/// assigned directly.
/// </summary>
static void SetBits(byte[]buffer,int offset,int start,int end){if((end>start?1:0) ==PaneManagerContextEditor.SaveLine(1810087))return;int firstByte=start >> PaneManagerContextEditor.SaveLine(1810091);int lastByte=end >> PaneManagerContextEditor.SaveLine(1810095);int firstBit=start & PaneManagerContextEditor.SaveLine(1810099);int lastBit=end & PaneManagerContextEditor.SaveLine(1810103);if(firstByte==lastByte){if((uint)lastBit>(uint)PaneManagerContextEditor.SaveLine(1810107)){buffer[offset+firstByte]|=(byte)(managerEnabled[firstBit] & idAvailable[lastBit]);}}else{buffer[offset+firstByte]|=managerEnabled[firstBit];for(int index=firstByte+PaneManagerContextEditor.SaveLine(1810111);index<lastByte;index+=PaneManagerContextEditor.SaveLine(1810119)){buffer[offset+index]=(byte)PaneManagerContextEditor.SaveLine(1810115);}if((uint)lastBit>(uint)PaneManagerContextEditor.SaveLine(1810123)){buffer[offset+lastByte]|=idAvailable[lastBit];}}}
#pragma warning restore
#pragma warning disable
/// <summary>
/// Tops up the bit buffer one byte at a time while the consumed-bit count in usedBits is above its
/// threshold. Each byte is placed just below the bits still unread. A sentinel from ReadByte stops
/// the refill early with a distinct return value, so callers must check the result before decoding
/// further.
/// </summary>
int FillBitBuffer(Stream stream){while(usedBits>PaneManagerContextEditor.SaveLine(1810171)){int value=stream.ReadByte();if(value==PaneManagerContextEditor.SaveLine(1810155)){return PaneManagerContextEditor.SaveLine(1810159);}usedBits-=PaneManagerContextEditor.SaveLine(1810163);bitBuffer|=(uint)(value << (usedBits & PaneManagerContextEditor.SaveLine(1810167)));}return PaneManagerContextEditor.SaveLine(1810175);}
#pragma warning restore
#pragma warning disable
/// <summary>
/// Peeks the top bits of the buffer and looks them up in table. If the entry's length is longer
/// than bits, it is a pointer to a second-level entry. That entry is indexed by the following bits,
/// and its length is added to bits. Only after the lookup are the matched bits consumed through
/// SkipBits, so the buffer must already hold enough bits.
/// </summary>
int ReadCode(int[][]table,int bits){uint bitBuffer= this.bitBuffer;int index=(int)(bitBuffer >> (PaneManagerContextEditor.SaveLine(1810179)-bits & PaneManagerContextEditor.SaveLine(1810183)));int value=table[index][PaneManagerContextEditor.SaveLine(1810187)];int length=table[index][PaneManagerContextEditor.SaveLine(1810191)];if(length>bits){int mask=(PaneManagerContextEditor.SaveLine(1810195) << (PaneManagerContextEditor.SaveLine(1810199)-bits & PaneManagerContextEditor.SaveLine(1810203)))-PaneManagerContextEditor.SaveLine(1810207);index=(int)(value+(((long)(ulong)bitBuffer & mask) >>(PaneManagerContextEditor.SaveLine(1810211)-length & PaneManagerContextEditor.SaveLine(1810215))));value=table[index][PaneManagerContextEditor.SaveLine(1810219)];length=bits+table[index][PaneManagerContextEditor.SaveLine(1810223)];}SkipBits(length);return value;}
#pragma warning restore
#pragma warning disable
/// <summary>
/// Decodes one run length with the table for the current colour and fills it only when logHeader is
/// set. A terminator code, a negative code, or a run that would pass the row width columns
/// all return early without advancing. A run below the threshold ends the run sequence, so the
/// colour flips and the mode moves on. A longer run keeps the same colour for the next code.
/// </summary>
bool DecodeRun(){if(position==PaneManagerContextEditor.SaveLine(1810227)){position=PaneManagerContextEditor.SaveLine(1810231);}int runLength;if(logHeader){runLength=ReadCode(lastSyncObject,PaneManagerContextEditor.SaveLine(1810235));}else{runLength=ReadCode(managerHandle,PaneManagerContextEditor.SaveLine(1810239));}if(runLength==PaneManagerContextEditor.SaveLine(1810243)){return PaneManagerContextEditor.SaveLine(1810247)!=0;}else if(runLength<PaneManagerContextEditor.SaveLine(1810251)){return PaneManagerContextEditor.SaveLine(1810255)!=0;}else if(position+runLength>columns){return PaneManagerContextEditor.SaveLine(1810259)!=0;}if(logHeader){SetBits(dataHeader,PaneManagerContextEditor.SaveLine(1810263),position,position+runLength);}position+=runLength;if(runLength<PaneManagerContextEditor.SaveLine(1810267)){logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810271);nextWrapper=(ResourceInvoker)PaneManagerContextEditor.SaveLine(1810275);}else{nextWrapper=(ResourceInvoker)PaneManagerContextEditor.SaveLine(1810279);}return PaneManagerContextEditor.SaveLine(1810283)!=0;}
#pragma warning restore
#pragma warning disable
/// <summary>
/// Decodes one step. In the run modes it does the same work as DecodeRun, but the mode it moves
/// to depends on which run mode it was in. Otherwise it reads a mode code and shifts it to a case
/// index. Each case moves position to a position found on the reference row referenceRow, offset
/// by that case's constant. It fills pixels up to that position when the current colour is set. The
/// case 1 branch moves two changes ahead and keeps the colour, while the other positioning cases
/// flip it. Positions are clamped to the row range. Unknown codes return without moving.
/// </summary>
bool DecodeStep(){int code;if((byte)((int)nextWrapper==PaneManagerContextEditor.SaveLine(1810287)?PaneManagerContextEditor.SaveLine(1810295):(int)nextWrapper==PaneManagerContextEditor.SaveLine(1810291)?1:0) !=0){if(this.position == PaneManagerContextEditor.SaveLine(1810299)){ this.position = PaneManagerContextEditor.SaveLine(1810303);}if(logHeader){code=ReadCode(lastSyncObject,PaneManagerContextEditor.SaveLine(1810307));}else{code=ReadCode(managerHandle,PaneManagerContextEditor.SaveLine(1810311));}if(code==PaneManagerContextEditor.SaveLine(1810315)){return PaneManagerContextEditor.SaveLine(1810319)!=0;}else if(code<PaneManagerContextEditor.SaveLine(1810323)){return PaneManagerContextEditor.SaveLine(1810327)!=0;}else if(this.position + code > columns) { return PaneManagerContextEditor.SaveLine(1810331)!=0;}if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810335), this.position, this.position + code); } this.position += code; if(code<PaneManagerContextEditor.SaveLine(1810339)){logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810343);if((int)nextWrapper==PaneManagerContextEditor.SaveLine(1810347)){nextWrapper=(ResourceInvoker)PaneManagerContextEditor.SaveLine(1810351);}else if((int)nextWrapper==PaneManagerContextEditor.SaveLine(1810355)){nextWrapper=(ResourceInvoker)PaneManagerContextEditor.SaveLine(1810359);}}return PaneManagerContextEditor.SaveLine(1810363)!=0;}code=ReadCode(variableAvailable,PaneManagerContextEditor.SaveLine(1810367));int position;switch(code-PaneManagerContextEditor.SaveLine(1810371)){case 0:nextWrapper=(ResourceInvoker)PaneManagerContextEditor.SaveLine(1810375);break;case 1: position = FindOppositeChange(referenceRow, PaneManagerContextEditor.SaveLine(1810379), this.position, columns, logHeader ? PaneManagerContextEditor.SaveLine(1810387): PaneManagerContextEditor.SaveLine(1810383));int next;if((position<columns?1:0) ==PaneManagerContextEditor.SaveLine(1810391)){next=columns;}else{next=FindNextChange(referenceRow,PaneManagerContextEditor.SaveLine(1810395),position,columns);}if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810399), this.position, next); } this.position = next; break;case 8: position = FindOppositeChange(referenceRow, PaneManagerContextEditor.SaveLine(1810403), this.position, columns, logHeader ? PaneManagerContextEditor.SaveLine(1810411): PaneManagerContextEditor.SaveLine(1810407));if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810415), this.position, position); } this.position = position; logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810419);break;case 7: position = PaneManagerContextEditor.SaveLine(1810423)+ FindOppositeChange(referenceRow, PaneManagerContextEditor.SaveLine(1810427), this.position, columns, logHeader ? PaneManagerContextEditor.SaveLine(1810435): PaneManagerContextEditor.SaveLine(1810431));if((position<columns?1:0) ==PaneManagerContextEditor.SaveLine(1810439)){position=columns;}if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810443), this.position, position); } this.position = position; logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810447);break;case 6: position = PaneManagerContextEditor.SaveLine(1810451)+ FindOppositeChange(referenceRow, PaneManagerContextEditor.SaveLine(1810455), this.position, columns, logHeader ? PaneManagerContextEditor.SaveLine(1810463): PaneManagerContextEditor.SaveLine(1810459));if((position<columns?1:0) ==PaneManagerContextEditor.SaveLine(1810467)){position=columns;}if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810471), this.position, position); } this.position = position; logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810475);break;case 5: position = PaneManagerContextEditor.SaveLine(1810479)+ FindOppositeChange(referenceRow, PaneManagerContextEditor.SaveLine(1810483), this.position, columns, logHeader ? PaneManagerContextEditor.SaveLine(1810491): PaneManagerContextEditor.SaveLine(1810487));if((position<columns?1:0) ==PaneManagerContextEditor.SaveLine(1810495)){position=columns;}if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810499), this.position, position); } this.position = position; logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810503);break;case 9: position = PaneManagerContextEditor.SaveLine(1810507)+ FindOppositeChange(referenceRow, PaneManagerContextEditor.SaveLine(1810511), this.position, columns, logHeader ? PaneManagerContextEditor.SaveLine(1810519): PaneManagerContextEditor.SaveLine(1810515));if(position<PaneManagerContextEditor.SaveLine(1810523)){position=PaneManagerContextEditor.SaveLine(1810527);}if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810531), this.position, position); } this.position = position; logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810535);break;case 10: position = PaneManagerContextEditor.SaveLine(1810539)+ FindOppositeChange(referenceRow, PaneManagerContextEditor.SaveLine(1810543), this.position, columns, logHeader ? PaneManagerContextEditor.SaveLine(1810551): PaneManagerContextEditor.SaveLine(1810547));if(position<PaneManagerContextEditor.SaveLine(1810555)){position=PaneManagerContextEditor.SaveLine(1810559);}if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810563), this.position, position); } this.position = position; logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810567);break;case 11: position = PaneManagerContextEditor.SaveLine(1810571)+ FindOppositeChange(referenceRow, PaneManagerContextEditor.SaveLine(1810575), this.position, columns, logHeader ? PaneManagerContextEditor.SaveLine(1810583): PaneManagerContextEditor.SaveLine(1810579));if(position<PaneManagerContextEditor.SaveLine(1810587)){position=PaneManagerContextEditor.SaveLine(1810591);}if(logHeader){ SetBits(dataHeader, PaneManagerContextEditor.SaveLine(1810595), this.position, position); } this.position = position; logHeader=(logHeader?1:0) ==PaneManagerContextEditor.SaveLine(1810599);break;case 2:return PaneManagerContextEditor.SaveLine(1810603)!=0;case 4:return PaneManagerContextEditor.SaveLine(1810607)!=0;default:return PaneManagerContextEditor.SaveLine(1810611)!=0;}return PaneManagerContextEditor.SaveLine(1810615)!=0;}
#pragma warning restore
/// <summary>
/// Copies a finished row to output. When raw is false every byte is XORed with a constant, which
/// inverts the stored bit sense.
/// </summary>
void WriteRow(bool raw,byte[]data,Stream output){if(raw){output.Write(data,PaneManagerContextEditor.SaveLine(1811007),data.Length);}else{for(int i=PaneManagerContextEditor.SaveLine(1811011);i<data.Length;i+=PaneManagerContextEditor.SaveLine(1811019)){output.WriteByte((byte)(data[i]^PaneManagerContextEditor.SaveLine(1811015)));}}}
#pragma warning disable
/// <summary>
/// The bool returned by the inner overload is ignored, so a context is returned even when decoding
/// stops early.
/// </summary>
internal DirectoryContext Decode(Stream input){DirectoryContext context=new DirectoryContext();bool result=Decode(input,context);return context;}
#pragma warning restore
}}
