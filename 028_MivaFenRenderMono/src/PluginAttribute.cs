/*
 * Splits a byte stream into tokens classed by FileDesigner values. RebuildView drives the process:
 * it skips bytes 0, 9, 10, 12, 13 and 32 along with what FormContext.PrintStream accepts after
 * them, and it skips runs from byte 37 to line end. It then dispatches on the next byte to readers
 * for numbers, runs with byte-35 hex escapes, text nested in bytes 40 and 41, or hex pairs. Each
 * reader fills the caller's buffer, stops when it is full and returns a length. When a byte ends a
 * token, the reader seeks one position back so that byte is read again.
 */
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
internal class PluginAttribute
{
private PdfStream stream;
internal PluginAttribute(PdfStream stream)
{
this.stream=stream;
}
/// <summary>
/// True only for bytes 48–57, 65–70 and 97–102, the ASCII hex digits.
/// </summary>
internal static bool ReduceCondition(int value)
{
if(value<48||value>57)
{
if(value<65||value>70)
{
return value>=97&&!(value>102);
}
}
return true;
}
/// <summary>
/// Hex digit value; for example, 98 gives 98−97+10 = 11. Any other byte gives 0.
/// </summary>
internal static int RemoveNode(int value)
{
if(value>=48&&value<=57)
{
return value-48;
}
if(value>=65&&value<=70)
{
return value-65+10;
}
if(value>=97&&value<=102)
{
return value-97+10;
}
return 0;
}
/// <summary>
/// Classifies a run by comparing exactly length bytes with fixed sequences, with the first byte
/// choosing which ones to test. A zero length or no exact match gives querySet.
/// </summary>
internal static FileDesigner PrintStream(byte[] buffer,int length)
{
if(length>0)
{
int first=buffer[0];
switch(first)
{
case 82:
if(length==1&&buffer[0]==82)
{
return FileDesigner.pathPosition;
}
break;
case 116:
if(length==4&&buffer[0]==116&&buffer[1]==114&&buffer[2]==117&&buffer[3]==101)
{
return FileDesigner.filterDisposed;
}
if(length==7&&buffer[0]==116&&buffer[1]==114&&buffer[2]==97&&buffer[3]==105&&buffer[4]==108&&buffer[5]==101&&buffer[6]==114)
{
return FileDesigner.fontHeader;
}
break;
case 102:
if(length==5&&buffer[0]==102&&buffer[1]==97&&buffer[2]==108&&buffer[3]==115&&buffer[4]==101)
{
return FileDesigner.previousOutput;
}
break;
case 110:
if(length==4&&buffer[0]==110&&buffer[1]==117&&buffer[2]==108&&buffer[3]==108)
{
return FileDesigner.reasonEnabled;
}
break;
case 111:
if(length==3&&buffer[0]==111&&buffer[1]==98&&buffer[2]==106)
{
return FileDesigner.rootReason;
}
break;
case 101:
if(length==6&&buffer[0]==101&&buffer[1]==110&&buffer[2]==100&&buffer[3]==111&&buffer[4]==98&&buffer[5]==106)
{
return FileDesigner.pathCount;
}
if(length==9&&buffer[0]==101&&buffer[1]==110&&buffer[2]==100&&buffer[3]==115&&buffer[4]==116&&buffer[5]==114&&buffer[6]==101&&buffer[7]==97&&buffer[8]==109)
{
return FileDesigner.messageInitialized;
}
break;
case 115:
if(length==6&&buffer[0]==115&&buffer[1]==116&&buffer[2]==114&&buffer[3]==101&&buffer[4]==97&&buffer[5]==109)
{
return FileDesigner.activeCategory;
}
if(length==9&&buffer[0]==115&&buffer[1]==116&&buffer[2]==97&&buffer[3]==114&&buffer[4]==116&&buffer[5]==120&&buffer[6]==114&&buffer[7]==101&&buffer[8]==102)
{
return FileDesigner.idHandle;
}
break;
case 120:
if(length==4&&buffer[0]==120&&buffer[1]==114&&buffer[2]==101&&buffer[3]==102)
{
return FileDesigner.idToken;
}
break;
}
}
return FileDesigner.querySet;
}
/// <summary>
/// Leaves the stream on the first byte FormContext.PrintStream rejects. At end of stream nothing is
/// stepped back.
/// </summary>
internal void ShowQueue()
{
int current;
bool isWhitespace;
do
{
current=this.stream.ReadByte();
isWhitespace=FormContext.PrintStream(current);
}
while(isWhitespace);
if(current!=-1)
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
}
}
/// <summary>
/// Consumes through the first 10 or 13. After a 13, a following 10 remains for RebuildView's next
/// read to skip.
/// </summary>
internal void JoinBuilder()
{
while(true)
{
int current=this.stream.ReadByte();
if(current==10)
{
break;
}
else if(current==13)
{
break;
}
else if(current==-1)
{
break;
}
}
}
/// <summary>
/// Reads sign and digit bytes, then digits only after a 46. type becomes namesMap only once a 46 is
/// seen. Example: -12.5x stores five bytes, sets namesMap and leaves x unread. A first byte outside
/// these sets is put back and 0 is returned.
/// </summary>
internal int SplitOutline(byte[] buffer,out FileDesigner type)
{
int length=0;
type=FileDesigner.fontMap;
bool isReal=false;
bool readInteger=false;
int current=this.stream.ReadByte();
if(current!=-1)
{
if(current==46)
{
buffer[length++]=(byte)current;
type=FileDesigner.namesMap;
isReal=true;
}
else if(current==43||current==45||(current>=48&&current<=57))
{
buffer[length++]=(byte)current;
readInteger=true;
}
else
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
}
}
if(readInteger)
{
while(length<buffer.Length)
{
current=this.stream.ReadByte();
if(current==-1)
{
break;
}
if(current==46)
{
buffer[length++]=(byte)current;
type=FileDesigner.namesMap;
isReal=true;
break;
}
if(current==43||current==45||(current>=48&&current<=57))
{
buffer[length++]=(byte)current;
}
else
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
break;
}
}
}
if(isReal)
{
while(length<buffer.Length)
{
current=this.stream.ReadByte();
if(current==-1)
{
break;
}
// A 45 inside the fraction is consumed but not stored.
if(current==45)
{
continue;
}
if(current>=48&&current<=57)
{
buffer[length++]=(byte)current;
}
else
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
break;
}
}
}
return length;
}
/// <summary>
/// Reads until end of stream, a full buffer or a delimiter byte, which is put back. Byte 35
/// followed by two hex digits stores one byte: 35, 52, 49 gives (4&lt;&lt;4)+1 = 65. Otherwise 35
/// and the bytes read after it are kept as they came, as room allows.
/// </summary>
internal int DisableToolbar(byte[] buffer)
{
int length=0;
bool done=false;
while(length<buffer.Length)
{
int current=this.stream.ReadByte();
if(current==-1)
{
done=true;
}
else if(current==0||current==9||current==10||current==12||current==13||current==32||current==37||current==40||current==41||current==47||current==60||current==62||current==91||current==93||current==123||current==125)
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
done=true;
}
else if(current==35)
{
bool readSecond=true;
int high=-1;
int low=-1;
int first=this.stream.ReadByte();
if(first>=48&&first<=57)
{
high=(first-48)<<4;
}
else if(first>=65&&first<=70)
{
high=(first-65+10)<<4;
}
else if(first>=97&&first<=102)
{
high=(first-97+10)<<4;
}
else
{
buffer[length++]=35;
if(length<buffer.Length)
{
buffer[length++]=(byte)first;
}
if(first==-1)
{
done=true;
}
else
{
readSecond=false;
}
}
if(!done)
{
if(readSecond)
{
int second=this.stream.ReadByte();
if(second>=48&&second<=57)
{
low=second-48;
}
else if(second>=65&&second<=70)
{
low=second-65+10;
}
else if(second>=97&&second<=102)
{
low=second-97+10;
}
else if(second==-1)
{
buffer[length++]=35;
if(length<buffer.Length)
{
buffer[length++]=(byte)first;
}
done=true;
}
else
{
buffer[length++]=35;
if(length<buffer.Length)
{
buffer[length++]=(byte)first;
}
if(length<buffer.Length)
{
buffer[length++]=(byte)second;
}
}
}
if(!done&&high!=-1&&low!=-1)
{
buffer[length++]=(byte)(high+low);
}
}
}
else
{
buffer[length++]=(byte)current;
}
if(done)
{
break;
}
}
return length;
}
/// <summary>
/// Expects the opening 40 to be consumed already, so depth starts at 1. Nested pairs are stored,
/// and the 41 that brings depth to 0 ends the read without being stored. After a 92, line breaks
/// are dropped, up to three digits combine in base 8 (1, 0, 1 gives 65), and five chosen bytes
/// become control codes 10, 13, 9, 8 and 12.
/// </summary>
internal int TestServer(byte[] buffer)
{
int position=0;
int depth=1;
while(position<buffer.Length)
{
int current=this.stream.ReadByte();
if(current==-1)
{
break;
}
if(current==40)
{
depth++;
buffer[position++]=(byte)current;
}
else if(current==41)
{
depth--;
if(depth==0)
{
break;
}
buffer[position++]=(byte)current;
}
else if(current==92)
{
current=this.stream.ReadByte();
if(current==-1)
{
break;
}
if(current==13)
{
current=this.stream.ReadByte();
if(current!=10&&current!=-1)
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
}
}
else if(current>=48&&current<=57)
{
int code=current-48;
current=this.stream.ReadByte();
if(current>=48&&current<=57)
{
code=code*8+(current-48);
current=this.stream.ReadByte();
if(current>=48&&current<=57)
{
code=code*8+(current-48);
}
else if(current!=-1)
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
}
}
else if(current!=-1)
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
}
buffer[position++]=(byte)code;
}
else if(current!=10)
{
switch(current)
{
case 110:
current=10;
break;
case 114:
current=13;
break;
case 116:
current=9;
break;
case 98:
current=8;
break;
case 102:
current=12;
break;
}
buffer[position++]=(byte)current;
}
}
else
{
buffer[position++]=(byte)current;
}
}
return position;
}
/// <summary>
/// Pairs hex digits until byte 62 or end of stream, skipping other bytes. A trailing odd digit is
/// dropped, so 4, A, 6 followed by 62 yields one byte, 74.
/// </summary>
internal int NavigatePlugin(byte[] buffer)
{
int position=0;
bool haveHigh=false;
int high=0;
while(position<buffer.Length)
{
int current=this.stream.ReadByte();
if(current==-1||current==62)
{
break;
}
if(ReduceCondition(current))
{
if(haveHigh)
{
buffer[position]=(byte)(high*16+RemoveNode(current));
position++;
}
else
{
high=RemoveNode(current);
}
haveHigh=!haveHigh;
}
}
return position;
}
/// <summary>
/// Single-byte tokens return length 0 and leave the buffer untouched. An unpaired 41, or a 62 not
/// followed by another 62, returns -1 with queryEnabled. End of stream gives lineCache with 0.
/// </summary>
internal int RebuildView(byte[] buffer,out FileDesigner type)
{
int length=0;
while(true)
{
int current=this.stream.ReadByte();
switch(current)
{
case -1:
type=FileDesigner.lineCache;
return length;
case 0:
case 9:
case 10:
case 12:
case 13:
case 32:
ShowQueue();
continue;
case 37:
JoinBuilder();
continue;
// The 47 is consumed, so only the bytes after it are stored.
case 47:
length=DisableToolbar(buffer);
type=FileDesigner.keywordsHandle;
return length;
case 40:
length=TestServer(buffer);
type=FileDesigner.previousUserData;
return length;
case 41:
type=FileDesigner.queryEnabled;
return -1;
// A single 60 puts the peeked byte back and reads hex pairs, typed the same as parenthesized text.
case 60:
current=this.stream.ReadByte();
if(current==60)
{
type=FileDesigner.currentLog;
}
else
{
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
length=NavigatePlugin(buffer);
type=FileDesigner.previousUserData;
}
return length;
case 62:
current=this.stream.ReadByte();
if(current==62)
{
type=FileDesigner.versionPosition;
return length;
}
type=FileDesigner.queryEnabled;
return -1;
case 91:
type=FileDesigner.namesHeader;
return length;
case 93:
type=FileDesigner.addressList;
return length;
case 123:
type=FileDesigner.handlerLength;
return length;
case 125:
type=FileDesigner.keywordsList;
return length;
case 43:
case 45:
case 46:
case 48:
case 49:
case 50:
case 51:
case 52:
case 53:
case 54:
case 55:
case 56:
case 57:
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
length=SplitOutline(buffer,out type);
return length;
default:
// Any other byte starts a bare run, which is read whole and classified by PrintStream.
this.stream.Seek(-1,System.IO.SeekOrigin.Current);
length=DisableToolbar(buffer);
type=PrintStream(buffer,length);
return length;
}
}
}
}
}
