/*
 * Turns strings into byte arrays by writing each char as two bytes, high byte first, through a
 * class with two shared instances that differ only in the flag passed to the constructor. The
 * one-argument NavigateDomain sizes a new array and hands it to the three-argument overload, which
 * does the writing. The file also declares a delegate taking a stream, a StoreInvoker and a 64-bit
 * number, an interface whose members read or take bytes, integers of several widths and doubles,
 * and a six-member enum numbered 0 to 5.
 */
namespace MivaFen.Xamarin.Android {
    using System;
    using System.IO;
    using System.Diagnostics.CodeAnalysis;


    internal class MenuItemProvider : MenuItemLayout {

        internal MenuItemProvider(bool vertical) {
            
            this.isVertical = vertical;
        }

        /// <summary>
        /// Shared instance built with false and handed out by CleanNetwork.
        /// </summary>
        private static MenuItemProvider horizontalInstance = new MenuItemProvider(false);

        /// <summary>
        /// Shared instance built with true and handed out by RegisterDisk.
        /// </summary>
        private static MenuItemProvider verticalInstance = new MenuItemProvider(true);

        internal override Int32 RemoveClient(Char character) {
            return -1;
        }

        internal override Char[] EnableActivator(Int32 code) {
            
            // The int is cast straight to a char, so only its low 16 bits survive; 0x10041 becomes
            // 'A'.
            return new Char[] { ((Char)(code)) };
        }

        internal override Byte[] NavigateDomain(String text) {
            
            Byte[] result = null;
            
            if ((text != null)) {
                
                // Two bytes per char, so a 5-char string gets a 10-byte array; null text skips
                // allocation and returns null.
                result = new Byte[(text.Length * 2)];
                
                this.NavigateDomain(text, result, 0);
            }
            
            return result;
        }

        /// <summary>
        /// The caller must supply at least 2 * text.Length bytes from offset, or the indexing
        /// throws; returns the bytes written, or 0 for null text.
        /// </summary>
        internal override Int32 NavigateDomain(String text, Byte[] buffer, Int32 offset) {
           
           Int32 count = 0;
            
            if ((text != null)) {
                
               Int32 index = 0;
				
				while(index < text.Length) {
                
                   Int32 code = text[index];
                  
                    // High byte first: 'A' (0x0041) writes 0x00 then 0x41, and 0x20AC writes 0x20
                    // then 0xAC.
                    buffer[(offset + (2 * index))] = ((Byte)(((code >> 8) 
                                    & 255)));
                    
                    buffer[(offset + ((2 * index) + 1))] = ((Byte)((code & 255)));
                    
                    index = (index + 1);
                }
                
                count = (text.Length * 2);
            }
            
            return count;
        }

        internal override String LoadStream(Byte[] buffer, Int32 offset, Int32 count) {
            return null;
        }

        internal static MenuItemProvider CleanNetwork {
            get {
                return MenuItemProvider.horizontalInstance;
            }
        }

        internal static MenuItemProvider RegisterDisk {
            get {
                return MenuItemProvider.verticalInstance;
            }
        }
    }

    internal delegate void ConnectionCollection(Stream sourceStream, StoreInvoker saveContext, Int64 objectNumber);

    internal interface DriveSettings {

        Int32 OpenTreeNode { get; }

        Int32 ConnectAddin { get; }

        Byte ExtractSelection();

        Byte DeleteBitmap();

        Int16 ChangeTeltanex();

        Int32 DetachActivity();

        Int32 CheckPlugin();

        Int64 IncreaseBookmark();

        Int64 ExitMethod();

        Double SplitDatabase();

        Double CloneTreeNode();

        Int32 PrintMenu(Int32 value);

        void QuoteToolbar(Int32 value);

        void OpenOptions(Int32 value);

        void ClearStore(Int32 value);

        void ChangeDisk(Int64 value);

        void BuildTemplate(Double value);

        void FreeForm(Double value);

        void ReduceBookmark();

        void ViewBookmark();

        Int32 EditBookmark();
        
        void AddProject(Int32 value);

        Byte ShowOutline();

        void PublishDialog(Byte[] buffer, Int32 offset, Int32 count);

        void CheckEditor(Byte value);
    }

    internal enum XmlFileToken {

        lastNode = 0,

        nextReason = 1,

        captionPosition = 2,

        lineInstance = 3,

        variableCollection = 4,

        previousReason = 5,
    }
}
