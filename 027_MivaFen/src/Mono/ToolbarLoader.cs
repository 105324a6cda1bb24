/*
 * Builds and reads fixed-width unsigned values with a per-symbol context table. ReplaceVector
 * sizes the table to 2^n entries for width n, and CleanVector reads n bits through
 * ResourceStream.CleanMethod into a tree index that starts at 1.
 */
namespace MivaFen.Mono {
	
    internal class ToolbarLoader {
        
        public ToolbarLoader() {
        }
        
        internal static MenuEventArgs ReplaceVector(int parentOptions) {
            MenuEventArgs model;
            model = new MenuEventArgs();
            int size;
            size = (1 << parentOptions);
            model.parentOptions = parentOptions;
            model.valuesPosition = new byte[size];
            return model;
        }
        
        internal static int CleanVector(MenuEventArgs parentOptions, StubTable valuesPosition, ref int addressCollection) {
            unchecked {
                byte[] contexts;
                contexts = parentOptions.valuesPosition;
                int bitCount;
                bitCount = parentOptions.parentOptions;
                int symbol;
                symbol = 1;
                {
                    int bit;
                    int index;
                    index = 0;
                    System.Int32 count = bitCount;
                    for (; (index < count); index = (index + 1)) {
                        bit = ResourceStream.CleanMethod(valuesPosition, ref contexts[symbol]);
                        symbol = (((symbol << 1) 
                                    | bit));
                    }
                }
                // Removes the leading 1 the index started with. For n = 3 and bits 1,0,1 the index
                // goes 1, 3, 6, 13, and 13 - 8 gives 5. Before the last bit the index stays below
                // 2^n, so every lookup fits the table; width 0 reads nothing and yields 0.
                symbol -= (1 << bitCount);
                addressCollection = symbol;
            }
            return 0;
        }
    }
}
