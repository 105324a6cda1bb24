/*
 * Splits a glyph buffer into consecutive ranges and rearranges the glyphs inside each range.
 * ResolveSymbol asks UncheckRegistry where each range ends, starting from the previous end, and
 * passes every range to ReorderSyllable. ReorderSyllable tags some glyphs, picks a base index,
 * moves glyphs marked alignTo toward the base, moves a qualifying first glyph to a computed reph
 * position, and may pull one later glyph ahead of the base. Each move shifts neighbours by one
 * slot in the CheckNode array, is reported through DisableXmlFile on the affected span, and is
 * followed by a correction of baseIndex.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
 internal class BitmapStack : ActivatorManager {
 public BitmapStack () : base () {
 }
 /// <summary>
 /// Returns false in every case, including an empty buffer; any effect comes from ReorderSyllable.
 /// </summary>
 public bool ResolveSymbol ( DiskFactory keywordsToken, OtfFont idInitialized, DialogList pathAvailable ) {
 if ( pathAvailable.CopyPane == 0 ) {
 return ( false );
 }
 Int32 count = pathAvailable.CopyPane;
 Int32 start = 0;
 // Each range ends where UncheckRegistry says, and the next range starts at that end, so ranges
 // neither overlap nor leave gaps.
 Int32 end = count == 0 ? 0 : pathAvailable.UncheckRegistry ( 0 );
 while ( start < count ) {
 ReorderSyllable ( keywordsToken, pathAvailable, start, end );
 start = end;
 end = pathAvailable.UncheckRegistry ( start );
 }
 return ( false );
 }

 private void ReorderSyllable ( DiskFactory plan, DialogList buffer, Int32 start, Int32 end ) {
 ActionStream settings = ( ActionStream ) plan.PublishTemplate;
 DatabaseManager[] glyphs = buffer.CheckNode;
 Int32 viramaGlyph = settings.FormatBitmap;
 // A zero FormatBitmap skips tagging; otherwise glyphs whose DeleteGroup equals it and that pass
 // ConnectPage and SortProject get BlockSwitch.queue and a ViewAddin call.
 if ( viramaGlyph != 0 ) {
 for ( Int32 i = start; i < end; i++ ) {
 if ( glyphs[i].DeleteGroup == viramaGlyph ) {
 if ( glyphs[i].ConnectPage () && glyphs[i].SortProject () ) {
 glyphs[i].ResolveControl = BlockSwitch.queue;
 glyphs[i].ViewAddin ();
 }
 }
 }
 }
 // tryPreBase is cleared once the lookahead below picks a new base, which also blocks the later
 // pre-base move.
 Boolean tryPreBase = ( settings.CopyDevice [ 4 ] != 0 );
 Int32 baseIndex;
 // The base is the first glyph whose ConnectOptions is at least sessionOrder; the loop always
 // stops there, and with no such glyph baseIndex equals end.
 for ( baseIndex = start; baseIndex < end; baseIndex++ ) {
 if ( glyphs[baseIndex].ConnectOptions >= BitStack.sessionOrder ) {
 if ( tryPreBase && ( baseIndex + 1 < end ) ) {
 for ( Int32 i = baseIndex + 1; i < end; i++ ) {
 if ( ( glyphs[i].IncreaseXmlFile & settings.CopyDevice [ 4 ] ) != 0 ) {
 // A matching glyph that passes JoinFile and SplitToolbar leaves the base alone; any other match
 // becomes the base after skipping JoinReference glyphs.
 if ( glyphs[i].JoinFile () && glyphs[i].SplitToolbar () ) {
 break;
 }
 baseIndex = i;
 while ( baseIndex < end && FileList.JoinReference ( glyphs[baseIndex] ) ) {
 baseIndex++;
 }
 if ( baseIndex < end ) {
 glyphs[baseIndex].ConnectOptions = BitStack.sessionOrder;
 }
 tryPreBase = false;
 break;
 }
 }
 if ( baseIndex == end ) {
 break;
 }
 }
 // Under dataLength, each JoinReference glyph followed by a ViewConfig glyph marked jointReference
 // moves the base to that second glyph; EditDrive glyphs between them are skipped.
 if ( buffer.InsertPackage.GenerateServer == ActionQueue.dataLength ) {
 for ( Int32 i = baseIndex + 1; i < end; i++ ) {
 while ( i < end && FileList.EditDrive ( glyphs[i] ) ) {
 i++;
 }
 if ( i == end || !FileList.JoinReference ( glyphs[i] ) ) {
 break;
 }
 i++;
 while ( i < end && FileList.EditDrive ( glyphs[i] ) ) {
 i++;
 }
 if ( i < end && FileList.ViewConfig ( glyphs[i] ) ) {
 if ( glyphs[i].ConnectOptions == BitStack.jointReference ) {
 baseIndex = i;
 glyphs[baseIndex].ConnectOptions = BitStack.sessionOrder;
 }
 }
 }
 }
 if ( start < baseIndex ) {
 if ( glyphs[baseIndex].ConnectOptions > BitStack.sessionOrder ) {
 baseIndex--;
 }
 }
 break;
 }
 }
 // Without a base, the last glyph may become the base if it matches the ExitAssembly(6) flags.
 if ( baseIndex == end && start < baseIndex ) {
 if ( FileList.HideTreeNode ( glyphs[baseIndex - 1], File.ExitAssembly ( 6 ) ) ) {
 baseIndex--;
 }
 }
 if ( baseIndex < end ) {
 Int32 baseFlags = ( File.ExitAssembly ( 3 ) | File.ExitAssembly ( 4 ) );
 while ( start < baseIndex && FileList.HideTreeNode ( glyphs[baseIndex], baseFlags ) ) {
 baseIndex--;
 }
 }
 if ( start + 1 < end && start < baseIndex ) {
 // The alignTo target is just before the base, or two before end with no base; for example, start
 // 0, end 5 and baseIndex 5 give newPosition 3.
 Int32 newPosition = baseIndex == end ? baseIndex - 2 : baseIndex - 1;
 if ( buffer.InsertPackage.GenerateServer != ActionQueue.dataLength ) {
 if ( buffer.InsertPackage.GenerateServer != ActionQueue.handler ) {
 while ( true ) {
 Int32 searchFlags = ( File.ExitAssembly ( 7 ) | File.ExitAssembly ( 13 ) | File.ExitAssembly ( 4 ) );
 while ( newPosition > start && !FileList.HideTreeNode ( glyphs[newPosition], searchFlags ) ) {
 newPosition--;
 }
 // A target failing JoinReference or already alignTo falls back to start, which turns off the move
 // below.
 if ( !FileList.JoinReference ( glyphs[newPosition] ) || glyphs[newPosition].ConnectOptions == BitStack.alignTo ) {
 newPosition = start;
 break;
 }
 if ( newPosition + 1 >= end || glyphs [ newPosition + 1 ].ResolveControl != BlockSwitch.mode || newPosition <= start ) {
 break;
 }
 newPosition--;
 }
 }
 }
 if ( start < newPosition && glyphs[newPosition].ConnectOptions != BitStack.alignTo ) {
 // Each alignTo glyph found is rotated up to newPosition, and the target then drops by one, so
 // several such glyphs keep their order; [X, B, C] with oldPosition 0 and newPosition 2 becomes
 // [B, C, X].
 for ( Int32 i = newPosition; i > start; i-- ) {
 if ( glyphs [ i - 1 ].ConnectOptions == BitStack.alignTo ) {
 Int32 oldPosition = i - 1;
 if ( oldPosition < baseIndex && baseIndex <= newPosition ) {
 baseIndex--;
 }
 DatabaseManager glyph = glyphs[oldPosition];
 for ( Int32 k = 0; k < newPosition - oldPosition; k++ ) {
 glyphs[oldPosition + k] = glyphs[oldPosition + k + 1];
 }
 glyphs[newPosition] = glyph;
 buffer.DisableXmlFile ( newPosition, Math.Min ( end, baseIndex + 1 ) );
 newPosition--;
 }
 }
 }
 else {
 // With no move, only the span from the first alignTo glyph before the base is reported.
 for ( Int32 i = start; i < baseIndex; i++ ) {
 if ( glyphs[i].ConnectOptions == BitStack.alignTo ) {
 buffer.DisableXmlFile ( i, Math.Min ( end, baseIndex + 1 ) );
 break;
 }
 }
 }
 }
 if ( start + 1 < end ) {
 if ( glyphs [ start ].ConnectOptions == BitStack.selectSymbol ) {
 // The first glyph moves only if it is marked selectSymbol and exactly one of these holds: it is
 // BlockSwitch.exclude, or SplitToolbar returns true.
 if ( ( glyphs[start].ResolveControl == BlockSwitch.exclude ) ^ glyphs[start].SplitToolbar() ) {
 Int32 rephPosition = start + 1;
 Boolean found = false;
 AssemblyStack rephMode = settings.ViewSelection.CopyAction;
 if ( rephMode != AssemblyStack.nodeMap ) {
 rephPosition = start + 1;
 while ( rephPosition < baseIndex && !FileList.JoinReference ( glyphs[rephPosition] ) ) {
 rephPosition++;
 }
 if ( rephPosition < baseIndex && FileList.JoinReference ( glyphs[rephPosition] ) ) {
 if ( rephPosition + 1 < baseIndex && FileList.EditDrive ( glyphs[rephPosition + 1] ) ) {
 rephPosition++;
 }
 found = true;
 }
 // keywordsToken mode places it after the base and the following glyphs whose ConnectOptions are
 // at most pathIsSource.
 if ( !found && rephMode == AssemblyStack.keywordsToken ) {
 rephPosition = baseIndex;
 while ( rephPosition + 1 < end && glyphs[rephPosition + 1].ConnectOptions <= BitStack.pathIsSource ) {
 rephPosition++;
 }
 found = rephPosition < end;
 }
 if ( !found && rephMode == AssemblyStack.pathAvailable ) {
 rephPosition = baseIndex;
 Int32 postFlags = ( File.ExitAssembly ( 11 ) | File.ExitAssembly ( 12 ) | File.ExitAssembly ( 13 ) );
 while ( rephPosition + 1 < end && ( File.GenerateServer ( glyphs[rephPosition + 1].ConnectOptions ) & postFlags ) == 0 ) {
 rephPosition++;
 }
 found = rephPosition < end;
 }
 }
 if ( !found ) {
 rephPosition = start + 1;
 while ( rephPosition < baseIndex && !FileList.JoinReference ( glyphs[rephPosition] ) ) {
 rephPosition++;
 }
 if ( rephPosition < baseIndex && FileList.JoinReference ( glyphs[rephPosition] ) ) {
 if ( rephPosition + 1 < baseIndex && FileList.EditDrive ( glyphs[rephPosition + 1] ) ) {
 rephPosition++;
 }
 found = true;
 }
 }
 // As a last fallback, the target is the last glyph not marked peer.
 if ( !found ) {
 rephPosition = end - 1;
 while ( rephPosition > start && glyphs[rephPosition].ConnectOptions == BitStack.peer ) {
 rephPosition--;
 }
 if ( !settings.ProcessCondition ) {
 if ( FileList.JoinReference ( glyphs[rephPosition] ) ) {
 for ( Int32 i = baseIndex + 1; i < rephPosition; i++ ) {
 if ( ( File.GenerateServer ( glyphs[i].ResolveControl ) & ( File.ExitAssembly ( 7 ) | File.ExitAssembly ( 13 ) ) ) != 0 ) {
 rephPosition--;
 }
 }
 }
 }
 }
 // The glyph at start is rotated to rephPosition: start 0 and rephPosition 3 turn [R, A, B, C]
 // into [A, B, C, R].
 buffer.DisableXmlFile ( start, rephPosition + 1 );
 DatabaseManager reph = glyphs[start];
 for ( Int32 i = 0; i < rephPosition - start; i++ ) {
 glyphs[start + i] = glyphs[start + i + 1];
 }
 glyphs[rephPosition] = reph;
 if ( start < baseIndex && baseIndex <= rephPosition ) {
 baseIndex--;
 }
 }
 }
 }
 // Only the first glyph after the base that matches the CopyDevice[4] mask is considered, and it
 // moves only if SplitToolbar holds.
 if ( tryPreBase && ( baseIndex + 1 < end ) ) {
 for ( Int32 i = baseIndex + 1; i < end; i++ ) {
 if ( ( glyphs[i].IncreaseXmlFile & settings.CopyDevice [ 4 ] ) != 0 ) {
 if ( glyphs[i].SplitToolbar () ) {
 Int32 newPosition = baseIndex;
 if ( buffer.InsertPackage.GenerateServer != ActionQueue.dataLength ) {
 if ( buffer.InsertPackage.GenerateServer != ActionQueue.handler ) {
 Int32 searchFlags = ( File.ExitAssembly ( 7 ) | File.ExitAssembly ( 13 ) | File.ExitAssembly ( 4 ) );
 while ( newPosition > start && !FileList.HideTreeNode ( glyphs[newPosition - 1], searchFlags ) ) {
 newPosition--;
 }
 }
 }
 if ( newPosition > start && FileList.JoinReference ( glyphs[newPosition - 1] ) && newPosition < end ) {
 if ( FileList.EditDrive ( glyphs[newPosition] ) ) {
 newPosition++;
 }
 }
 Int32 oldPosition = i;
 buffer.DisableXmlFile ( newPosition, oldPosition + 1 );
 DatabaseManager glyph = glyphs[oldPosition];
 // Glyphs from newPosition to oldPosition-1 shift right one slot, so a base inside that span
 // shifts right too.
 for ( Int32 k = oldPosition - newPosition - 1; k >= 0; k-- ) {
 glyphs[newPosition + k + 1] = glyphs[newPosition + k];
 }
 glyphs[newPosition] = glyph;
 if ( newPosition <= baseIndex && baseIndex < oldPosition ) {
 baseIndex++;
 }
 }
 break;
 }
 }
 }
 if ( glyphs[start].ConnectOptions == BitStack.alignTo ) {
 // A leading alignTo glyph gets the CopyDevice[11] bits unless the previous glyph matches
 // PublishFile(1, 12); in that case DeployWindow is called on the two-glyph span instead.
 if ( start == 0 || ( File.GenerateServer ( glyphs[start - 1].InsertPackage() ) & File.PublishFile ( 1, 12 ) ) == 0 ) {
 glyphs[start].IncreaseXmlFile |= settings.CopyDevice [ 11 ];
 }
 else {
 buffer.DeployWindow ( start - 1, start + 1 );
 }
 }
 if ( settings.ProcessCondition ) {
 if ( plan.CheckNode.GenerateServer != ActionQueue.handler ) {
 buffer.DisableXmlFile ( start, end );
 }
 }
 }
 }
}
