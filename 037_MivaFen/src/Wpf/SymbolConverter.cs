/*
 * Integer codes for caret moves by character, by word, or to the start of the line.
 */
namespace MivaFen.Wpf
{
    internal class SymbolConverter
    {
        internal const int MoveBackwardChar = 0;			// Move Backward one character
        internal const int MoveForwardChar = 1;				// Move Forward one character
        internal const int MoveBackwardWord = 2;			// Move Backward one word
        internal const int MoveForwardWord = 3;				// Move Forward one word
        internal const int MoveToLineStart = 4;			    // Move to Beginning of Line
    }
}
