/*
 * Defines fifteen string constants, each equal to its own identifier.
 */
namespace MivaFen.Inspector {
    
    
    /// <summary>
    /// Each constant's value matches its name exactly, so comparisons against these strings are
    /// case-sensitive name matches.
    /// </summary>
    public class ServerLayout {
        
        public const string Comment = "Comment";
        
        public const string Check = "Check";
        
        public const string Circle = "Circle";
        
        public const string Cross = "Cross";
        
        public const string Help = "Help";
        
        public const string Insert = "Insert";
        
        public const string Key = "Key";
        
        public const string NewParagraph = "NewParagraph";
        
        public const string Note = "Note";
        
        public const string Paragraph = "Paragraph";
        
        public const string RightArrow = "RightArrow";
        
        public const string RightPointer = "RightPointer";
        
        public const string Star = "Star";
        
        public const string UpArrow = "UpArrow";
        
        public const string UpLeftArrow = "UpLeftArrow";
    }
}
