/*
 * Builds the lookup table a barcode uses to turn text into symbol patterns, layered on the shared
 * behaviour of PdfCode128Barcode. Both constructors defer to the base and then clear
 * isMixedBarcode. Initialize first runs the base setup and then fills firstVariable. It keys 105
 * characters to PathAttribute objects, each holding the character, an integer value and an array
 * of small widths. The printable range from space through '\x7F' takes values 0 to 95 in character
 * order. A few Latin-1 characters act as extra symbols with values 96 to 104, and 'ÿ' has value
 * -1. GetDataToEncode hands the caller's text back unchanged.
 */
namespace MivaFen.Graphics {
	using System;
	using MivaFen;
	
	/// <summary>
	/// Has no state of its own beyond the three character constants. Everything it sets
	/// (isMixedBarcode, startSymbol, allowedSymbols, firstVariable) belongs to the base class, and
	/// this subclass only decides what values go into it.
	/// </summary>
	public class PdfCode128BBarcode : PdfCode128Barcode {
		
		// Fields
		internal const char reasonHeader = 'ô';
		/// <summary>
		/// Keyed in the table to value 99 with widths 1,1,3,1,4,1. It must stay equal to the key
		/// used for that entry, or a lookup by this constant finds nothing.
		/// </summary>
		internal const char pathEnabled = 'ü';
		/// <summary>
		/// Keyed in the table to value 101 with widths 3,1,1,1,4,1. As with the other two
		/// constants, its character must match the key of the table entry it refers to.
		/// </summary>
		internal const char parentValues = 'ú';
		
		// Methods
		public PdfCode128BBarcode() : 
				base() {
			// Set after base() returns, so this value wins over anything the base constructor
			// stored in the field.
			this.isMixedBarcode = false;
			return;
		}
		
		/// <summary>
		/// Passes data straight to the base constructor, and this class does no checking of its own
		/// on it. Any null or empty handling happens in the base.
		/// </summary>
		public PdfCode128BBarcode(String data) : 
				base(data) {
			// Same assignment as the parameterless constructor, so both ways of building the
			// object end with isMixedBarcode false.
			this.isMixedBarcode = false;
			return;
		}
		
		/// <summary>
		/// Fills the per-character table used to draw symbols. Each six-element width array here
		/// sums to 11 and uses only the values 1 to 4. The single seven-element array sums to 13.
		/// </summary>
		protected override void Initialize() {
			// Runs before any assignment below, so the entries written here come after whatever
			// the base set up and take the final say for each key they share.
			base.Initialize();
			// Its value 'ý' is also a key in the table, with value 104 and widths 2,1,1,2,1,4. The
			// start symbol therefore resolves through the same lookup as ordinary characters.
			this.startSymbol = 'ý';
			// The argument is passed through as it stands. What OpenNode returns for it comes from
			// FunctionResolver, which is not defined here.
			this.allowedSymbols = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(29999);
			// First of the printable range. Space (code 32) gets value 0, and each later
			// character's value is its code minus 32. The widths 2,1,2,2,2,2 add up to 11 like
			// every six-element entry.
			this.firstVariable[' '] = new MivaFen.Xamarin.Android.PathAttribute(' ', 0, new Byte[] {
										  2, 
										  1, 
										  2, 
										  2, 
										  2, 
										  2});
			// '!' is code 33, and 33 minus 32 gives value 1. The widths 2,2,2,1,2,2 again total
			// 11.
			this.firstVariable['!'] = new MivaFen.Xamarin.Android.PathAttribute('!', 1, new Byte[] {
										  2, 
										  2, 
										  2, 
										  1, 
										  2, 
										  2});
			this.firstVariable['\"'] = new MivaFen.Xamarin.Android.PathAttribute('\"', 2, new Byte[] {
										  2, 
										  2, 
										  2, 
										  2, 
										  2, 
										  1});
			this.firstVariable['#'] = new MivaFen.Xamarin.Android.PathAttribute('#', 3, new Byte[] {
										  1, 
										  2, 
										  1, 
										  2, 
										  2, 
										  3});
			this.firstVariable['$'] = new MivaFen.Xamarin.Android.PathAttribute('$', 4, new Byte[] {
										  1, 
										  2, 
										  1, 
										  3, 
										  2, 
										  2});
			this.firstVariable['%'] = new MivaFen.Xamarin.Android.PathAttribute('%', 5, new Byte[] {
										  1, 
										  3, 
										  1, 
										  2, 
										  2, 
										  2});
			this.firstVariable['&'] = new MivaFen.Xamarin.Android.PathAttribute('&', 6, new Byte[] {
										  1, 
										  2, 
										  2, 
										  2, 
										  1, 
										  3});
			this.firstVariable['\''] = new MivaFen.Xamarin.Android.PathAttribute('\'', 7, new Byte[] {
										  1, 
										  2, 
										  2, 
										  3, 
										  1, 
										  2});
			this.firstVariable['('] = new MivaFen.Xamarin.Android.PathAttribute('(', 8, new Byte[] {
										  1, 
										  3, 
										  2, 
										  2, 
										  1, 
										  2});
			this.firstVariable[')'] = new MivaFen.Xamarin.Android.PathAttribute(')', 9, new Byte[] {
										  2, 
										  2, 
										  1, 
										  2, 
										  1, 
										  3});
			this.firstVariable['*'] = new MivaFen.Xamarin.Android.PathAttribute('*', 10, new Byte[] {
										  2, 
										  2, 
										  1, 
										  3, 
										  1, 
										  2});
			this.firstVariable['+'] = new MivaFen.Xamarin.Android.PathAttribute('+', 11, new Byte[] {
										  2, 
										  3, 
										  1, 
										  2, 
										  1, 
										  2});
			this.firstVariable[','] = new MivaFen.Xamarin.Android.PathAttribute(',', 12, new Byte[] {
										  1, 
										  1, 
										  2, 
										  2, 
										  3, 
										  2});
			this.firstVariable['-'] = new MivaFen.Xamarin.Android.PathAttribute('-', 13, new Byte[] {
										  1, 
										  2, 
										  2, 
										  1, 
										  3, 
										  2});
			this.firstVariable['.'] = new MivaFen.Xamarin.Android.PathAttribute('.', 14, new Byte[] {
										  1, 
										  2, 
										  2, 
										  2, 
										  3, 
										  1});
			this.firstVariable['/'] = new MivaFen.Xamarin.Android.PathAttribute('/', 15, new Byte[] {
										  1, 
										  1, 
										  3, 
										  2, 
										  2, 
										  2});
			// Digit '0' is code 48, and 48 minus 32 gives value 16. Digits take no special path
			// here and sit inside the same consecutive run as punctuation and letters.
			this.firstVariable['0'] = new MivaFen.Xamarin.Android.PathAttribute('0', 16, new Byte[] {
										  1, 
										  2, 
										  3, 
										  1, 
										  2, 
										  2});
			this.firstVariable['1'] = new MivaFen.Xamarin.Android.PathAttribute('1', 17, new Byte[] {
										  1, 
										  2, 
										  3, 
										  2, 
										  2, 
										  1});
			this.firstVariable['2'] = new MivaFen.Xamarin.Android.PathAttribute('2', 18, new Byte[] {
										  2, 
										  2, 
										  3, 
										  2, 
										  1, 
										  1});
			this.firstVariable['3'] = new MivaFen.Xamarin.Android.PathAttribute('3', 19, new Byte[] {
										  2, 
										  2, 
										  1, 
										  1, 
										  3, 
										  2});
			this.firstVariable['4'] = new MivaFen.Xamarin.Android.PathAttribute('4', 20, new Byte[] {
										  2, 
										  2, 
										  1, 
										  2, 
										  3, 
										  1});
			this.firstVariable['5'] = new MivaFen.Xamarin.Android.PathAttribute('5', 21, new Byte[] {
										  2, 
										  1, 
										  3, 
										  2, 
										  1, 
										  2});
			this.firstVariable['6'] = new MivaFen.Xamarin.Android.PathAttribute('6', 22, new Byte[] {
										  2, 
										  2, 
										  3, 
										  1, 
										  1, 
										  2});
			this.firstVariable['7'] = new MivaFen.Xamarin.Android.PathAttribute('7', 23, new Byte[] {
										  3, 
										  1, 
										  2, 
										  1, 
										  3, 
										  1});
			this.firstVariable['8'] = new MivaFen.Xamarin.Android.PathAttribute('8', 24, new Byte[] {
										  3, 
										  1, 
										  1, 
										  2, 
										  2, 
										  2});
			this.firstVariable['9'] = new MivaFen.Xamarin.Android.PathAttribute('9', 25, new Byte[] {
										  3, 
										  2, 
										  1, 
										  1, 
										  2, 
										  2});
			this.firstVariable[':'] = new MivaFen.Xamarin.Android.PathAttribute(':', 26, new Byte[] {
										  3, 
										  2, 
										  1, 
										  2, 
										  2, 
										  1});
			this.firstVariable[';'] = new MivaFen.Xamarin.Android.PathAttribute(';', 27, new Byte[] {
										  3, 
										  1, 
										  2, 
										  2, 
										  1, 
										  2});
			this.firstVariable['<'] = new MivaFen.Xamarin.Android.PathAttribute('<', 28, new Byte[] {
										  3, 
										  2, 
										  2, 
										  1, 
										  1, 
										  2});
			this.firstVariable['='] = new MivaFen.Xamarin.Android.PathAttribute('=', 29, new Byte[] {
										  3, 
										  2, 
										  2, 
										  2, 
										  1, 
										  1});
			this.firstVariable['>'] = new MivaFen.Xamarin.Android.PathAttribute('>', 30, new Byte[] {
										  2, 
										  1, 
										  2, 
										  1, 
										  2, 
										  3});
			this.firstVariable['?'] = new MivaFen.Xamarin.Android.PathAttribute('?', 31, new Byte[] {
										  2, 
										  1, 
										  2, 
										  3, 
										  2, 
										  1});
			this.firstVariable['@'] = new MivaFen.Xamarin.Android.PathAttribute('@', 32, new Byte[] {
										  2, 
										  3, 
										  2, 
										  1, 
										  2, 
										  1});
			// 'A' is code 65, and 65 minus 32 gives value 33. The widths 1,1,1,3,2,3 sum to
			// 1+1+1+3+2+3 = 11.
			this.firstVariable['A'] = new MivaFen.Xamarin.Android.PathAttribute('A', 33, new Byte[] {
										  1, 
										  1, 
										  1, 
										  3, 
										  2, 
										  3});
			this.firstVariable['B'] = new MivaFen.Xamarin.Android.PathAttribute('B', 34, new Byte[] {
										  1, 
										  3, 
										  1, 
										  1, 
										  2, 
										  3});
			this.firstVariable['C'] = new MivaFen.Xamarin.Android.PathAttribute('C', 35, new Byte[] {
										  1, 
										  3, 
										  1, 
										  3, 
										  2, 
										  1});
			this.firstVariable['D'] = new MivaFen.Xamarin.Android.PathAttribute('D', 36, new Byte[] {
										  1, 
										  1, 
										  2, 
										  3, 
										  1, 
										  3});
			this.firstVariable['E'] = new MivaFen.Xamarin.Android.PathAttribute('E', 37, new Byte[] {
										  1, 
										  3, 
										  2, 
										  1, 
										  1, 
										  3});
			this.firstVariable['F'] = new MivaFen.Xamarin.Android.PathAttribute('F', 38, new Byte[] {
										  1, 
										  3, 
										  2, 
										  3, 
										  1, 
										  1});
			this.firstVariable['G'] = new MivaFen.Xamarin.Android.PathAttribute('G', 39, new Byte[] {
										  2, 
										  1, 
										  1, 
										  3, 
										  1, 
										  3});
			this.firstVariable['H'] = new MivaFen.Xamarin.Android.PathAttribute('H', 40, new Byte[] {
										  2, 
										  3, 
										  1, 
										  1, 
										  1, 
										  3});
			this.firstVariable['I'] = new MivaFen.Xamarin.Android.PathAttribute('I', 41, new Byte[] {
										  2, 
										  3, 
										  1, 
										  3, 
										  1, 
										  1});
			this.firstVariable['J'] = new MivaFen.Xamarin.Android.PathAttribute('J', 42, new Byte[] {
										  1, 
										  1, 
										  2, 
										  1, 
										  3, 
										  3});
			this.firstVariable['K'] = new MivaFen.Xamarin.Android.PathAttribute('K', 43, new Byte[] {
										  1, 
										  1, 
										  2, 
										  3, 
										  3, 
										  1});
			this.firstVariable['L'] = new MivaFen.Xamarin.Android.PathAttribute('L', 44, new Byte[] {
										  1, 
										  3, 
										  2, 
										  1, 
										  3, 
										  1});
			this.firstVariable['M'] = new MivaFen.Xamarin.Android.PathAttribute('M', 45, new Byte[] {
										  1, 
										  1, 
										  3, 
										  1, 
										  2, 
										  3});
			this.firstVariable['N'] = new MivaFen.Xamarin.Android.PathAttribute('N', 46, new Byte[] {
										  1, 
										  1, 
										  3, 
										  3, 
										  2, 
										  1});
			this.firstVariable['O'] = new MivaFen.Xamarin.Android.PathAttribute('O', 47, new Byte[] {
										  1, 
										  3, 
										  3, 
										  1, 
										  2, 
										  1});
			this.firstVariable['P'] = new MivaFen.Xamarin.Android.PathAttribute('P', 48, new Byte[] {
										  3, 
										  1, 
										  3, 
										  1, 
										  2, 
										  1});
			this.firstVariable['Q'] = new MivaFen.Xamarin.Android.PathAttribute('Q', 49, new Byte[] {
										  2, 
										  1, 
										  1, 
										  3, 
										  3, 
										  1});
			this.firstVariable['R'] = new MivaFen.Xamarin.Android.PathAttribute('R', 50, new Byte[] {
										  2, 
										  3, 
										  1, 
										  1, 
										  3, 
										  1});
			this.firstVariable['S'] = new MivaFen.Xamarin.Android.PathAttribute('S', 51, new Byte[] {
										  2, 
										  1, 
										  3, 
										  1, 
										  1, 
										  3});
			this.firstVariable['T'] = new MivaFen.Xamarin.Android.PathAttribute('T', 52, new Byte[] {
										  2, 
										  1, 
										  3, 
										  3, 
										  1, 
										  1});
			this.firstVariable['U'] = new MivaFen.Xamarin.Android.PathAttribute('U', 53, new Byte[] {
										  2, 
										  1, 
										  3, 
										  1, 
										  3, 
										  1});
			this.firstVariable['V'] = new MivaFen.Xamarin.Android.PathAttribute('V', 54, new Byte[] {
										  3, 
										  1, 
										  1, 
										  1, 
										  2, 
										  3});
			this.firstVariable['W'] = new MivaFen.Xamarin.Android.PathAttribute('W', 55, new Byte[] {
										  3, 
										  1, 
										  1, 
										  3, 
										  2, 
										  1});
			this.firstVariable['X'] = new MivaFen.Xamarin.Android.PathAttribute('X', 56, new Byte[] {
										  3, 
										  3, 
										  1, 
										  1, 
										  2, 
										  1});
			this.firstVariable['Y'] = new MivaFen.Xamarin.Android.PathAttribute('Y', 57, new Byte[] {
										  3, 
										  1, 
										  2, 
										  1, 
										  1, 
										  3});
			this.firstVariable['Z'] = new MivaFen.Xamarin.Android.PathAttribute('Z', 58, new Byte[] {
										  3, 
										  1, 
										  2, 
										  3, 
										  1, 
										  1});
			this.firstVariable['['] = new MivaFen.Xamarin.Android.PathAttribute('[', 59, new Byte[] {
										  3, 
										  3, 
										  2, 
										  1, 
										  1, 
										  1});
			// First entry to use a width of 4. Backslash is code 92, giving value 60, and its
			// widths 3,1,4,1,1,1 still total 11.
			this.firstVariable['\\'] = new MivaFen.Xamarin.Android.PathAttribute('\\', 60, new Byte[] {
										  3, 
										  1, 
										  4, 
										  1, 
										  1, 
										  1});
			this.firstVariable[']'] = new MivaFen.Xamarin.Android.PathAttribute(']', 61, new Byte[] {
										  2, 
										  2, 
										  1, 
										  4, 
										  1, 
										  1});
			this.firstVariable['^'] = new MivaFen.Xamarin.Android.PathAttribute('^', 62, new Byte[] {
										  4, 
										  3, 
										  1, 
										  1, 
										  1, 
										  1});
			this.firstVariable['_'] = new MivaFen.Xamarin.Android.PathAttribute('_', 63, new Byte[] {
										  1, 
										  1, 
										  1, 
										  2, 
										  2, 
										  4});
			this.firstVariable['`'] = new MivaFen.Xamarin.Android.PathAttribute('`', 64, new Byte[] {
										  1, 
										  1, 
										  1, 
										  4, 
										  2, 
										  2});
			// Lower-case letters carry on the same run. 'a' is code 97, so its value is 65, and it
			// gets a separate pattern from 'A'.
			this.firstVariable['a'] = new MivaFen.Xamarin.Android.PathAttribute('a', 65, new Byte[] {
										  1, 
										  2, 
										  1, 
										  1, 
										  2, 
										  4});
			this.firstVariable['b'] = new MivaFen.Xamarin.Android.PathAttribute('b', 66, new Byte[] {
										  1, 
										  2, 
										  1, 
										  4, 
										  2, 
										  1});
			this.firstVariable['c'] = new MivaFen.Xamarin.Android.PathAttribute('c', 67, new Byte[] {
										  1, 
										  4, 
										  1, 
										  1, 
										  2, 
										  2});
			this.firstVariable['d'] = new MivaFen.Xamarin.Android.PathAttribute('d', 68, new Byte[] {
										  1, 
										  4, 
										  1, 
										  2, 
										  2, 
										  1});
			this.firstVariable['e'] = new MivaFen.Xamarin.Android.PathAttribute('e', 69, new Byte[] {
										  1, 
										  1, 
										  2, 
										  2, 
										  1, 
										  4});
			this.firstVariable['f'] = new MivaFen.Xamarin.Android.PathAttribute('f', 70, new Byte[] {
										  1, 
										  1, 
										  2, 
										  4, 
										  1, 
										  2});
			this.firstVariable['g'] = new MivaFen.Xamarin.Android.PathAttribute('g', 71, new Byte[] {
										  1, 
										  2, 
										  2, 
										  1, 
										  1, 
										  4});
			this.firstVariable['h'] = new MivaFen.Xamarin.Android.PathAttribute('h', 72, new Byte[] {
										  1, 
										  2, 
										  2, 
										  4, 
										  1, 
										  1});
			this.firstVariable['i'] = new MivaFen.Xamarin.Android.PathAttribute('i', 73, new Byte[] {
										  1, 
										  4, 
										  2, 
										  1, 
										  1, 
										  2});
			this.firstVariable['j'] = new MivaFen.Xamarin.Android.PathAttribute('j', 74, new Byte[] {
										  1, 
										  4, 
										  2, 
										  2, 
										  1, 
										  1});
			this.firstVariable['k'] = new MivaFen.Xamarin.Android.PathAttribute('k', 75, new Byte[] {
										  2, 
										  4, 
										  1, 
										  2, 
										  1, 
										  1});
			this.firstVariable['l'] = new MivaFen.Xamarin.Android.PathAttribute('l', 76, new Byte[] {
										  2, 
										  2, 
										  1, 
										  1, 
										  1, 
										  4});
			this.firstVariable['m'] = new MivaFen.Xamarin.Android.PathAttribute('m', 77, new Byte[] {
										  4, 
										  1, 
										  3, 
										  1, 
										  1, 
										  1});
			this.firstVariable['n'] = new MivaFen.Xamarin.Android.PathAttribute('n', 78, new Byte[] {
										  2, 
										  4, 
										  1, 
										  1, 
										  1, 
										  2});
			this.firstVariable['o'] = new MivaFen.Xamarin.Android.PathAttribute('o', 79, new Byte[] {
										  1, 
										  3, 
										  4, 
										  1, 
										  1, 
										  1});
			this.firstVariable['p'] = new MivaFen.Xamarin.Android.PathAttribute('p', 80, new Byte[] {
										  1, 
										  1, 
										  1, 
										  2, 
										  4, 
										  2});
			this.firstVariable['q'] = new MivaFen.Xamarin.Android.PathAttribute('q', 81, new Byte[] {
										  1, 
										  2, 
										  1, 
										  1, 
										  4, 
										  2});
			this.firstVariable['r'] = new MivaFen.Xamarin.Android.PathAttribute('r', 82, new Byte[] {
										  1, 
										  2, 
										  1, 
										  2, 
										  4, 
										  1});
			this.firstVariable['s'] = new MivaFen.Xamarin.Android.PathAttribute('s', 83, new Byte[] {
										  1, 
										  1, 
										  4, 
										  2, 
										  1, 
										  2});
			this.firstVariable['t'] = new MivaFen.Xamarin.Android.PathAttribute('t', 84, new Byte[] {
										  1, 
										  2, 
										  4, 
										  1, 
										  1, 
										  2});
			this.firstVariable['u'] = new MivaFen.Xamarin.Android.PathAttribute('u', 85, new Byte[] {
										  1, 
										  2, 
										  4, 
										  2, 
										  1, 
										  1});
			this.firstVariable['v'] = new MivaFen.Xamarin.Android.PathAttribute('v', 86, new Byte[] {
										  4, 
										  1, 
										  1, 
										  2, 
										  1, 
										  2});
			this.firstVariable['w'] = new MivaFen.Xamarin.Android.PathAttribute('w', 87, new Byte[] {
										  4, 
										  2, 
										  1, 
										  1, 
										  1, 
										  2});
			this.firstVariable['x'] = new MivaFen.Xamarin.Android.PathAttribute('x', 88, new Byte[] {
										  4, 
										  2, 
										  1, 
										  2, 
										  1, 
										  1});
			this.firstVariable['y'] = new MivaFen.Xamarin.Android.PathAttribute('y', 89, new Byte[] {
										  2, 
										  1, 
										  2, 
										  1, 
										  4, 
										  1});
			this.firstVariable['z'] = new MivaFen.Xamarin.Android.PathAttribute('z', 90, new Byte[] {
										  2, 
										  1, 
										  4, 
										  1, 
										  2, 
										  1});
			this.firstVariable['{'] = new MivaFen.Xamarin.Android.PathAttribute('{', 91, new Byte[] {
										  4, 
										  1, 
										  2, 
										  1, 
										  2, 
										  1});
			this.firstVariable['|'] = new MivaFen.Xamarin.Android.PathAttribute('|', 92, new Byte[] {
										  1, 
										  1, 
										  1, 
										  1, 
										  4, 
										  3});
			this.firstVariable['}'] = new MivaFen.Xamarin.Android.PathAttribute('}', 93, new Byte[] {
										  1, 
										  1, 
										  1, 
										  3, 
										  4, 
										  1});
			this.firstVariable['~'] = new MivaFen.Xamarin.Android.PathAttribute('~', 94, new Byte[] {
										  1, 
										  3, 
										  1, 
										  1, 
										  4, 
										  1});
			// Last character of the consecutive run. Code 127 minus 32 gives value 95, so values 0
			// to 95 cover exactly the 96 characters from space through '\x7F'.
			this.firstVariable['\x007F'] = new MivaFen.Xamarin.Android.PathAttribute('\x7F', 95, new Byte[] {
										  1, 
										  1, 
										  4, 
										  1, 
										  1, 
										  3});
			// Special symbols follow. They are keyed by Latin-1 characters, and their values do
			// not follow character order. 'ð' (code 240) gets 102, which is higher than the values
			// of the 'ñ' and 'ò' entries that come after it.
			this.firstVariable['ð'] = new MivaFen.Xamarin.Android.PathAttribute('ð', 102, new Byte[] {
										  4, 
										  1, 
										  1, 
										  1, 
										  3, 
										  1});
			// 'ñ' gets value 97, and 'ò' on the next entry gets 96. Adjacent characters here have
			// their values in reverse order.
			this.firstVariable['ñ'] = new MivaFen.Xamarin.Android.PathAttribute('ñ', 97, new Byte[] {
										  4, 
										  1, 
										  1, 
										  1, 
										  1, 
										  3});
			// Holds value 96, the first number after the printable run ends at 95. Its widths
			// 1,1,4,3,1,1 sum to 11.
			this.firstVariable['ò'] = new MivaFen.Xamarin.Android.PathAttribute('ò', 96, new Byte[] {
										  1, 
										  1, 
										  4, 
										  3, 
										  1, 
										  1});
			// Value 100 fits between the 99 of 'ü' and the 101 of 'ú'. Across the special entries
			// the values 96 to 102 each appear once and 103 appears nowhere.
			this.firstVariable['ó'] = new MivaFen.Xamarin.Android.PathAttribute('ó', 100, new Byte[] {
										  1, 
										  1, 
										  4, 
										  1, 
										  3, 
										  1});
			// This key is the same character as the reasonHeader constant, and it links that
			// constant to value 98.
			this.firstVariable['ô'] = new MivaFen.Xamarin.Android.PathAttribute('ô', 98, new Byte[] {
										  4, 
										  1, 
										  1, 
										  3, 
										  1, 
										  1});
			// Same character as the pathEnabled constant. Its entry supplies value 99 and widths
			// 1,1,3,1,4,1.
			this.firstVariable['ü'] = new MivaFen.Xamarin.Android.PathAttribute('ü', 99, new Byte[] {
										  1, 
										  1, 
										  3, 
										  1, 
										  4, 
										  1});
			// Same character as the parentValues constant. Its entry supplies value 101 and widths
			// 3,1,1,1,4,1.
			this.firstVariable['ú'] = new MivaFen.Xamarin.Android.PathAttribute('ú', 101, new Byte[] {
										  3, 
										  1, 
										  1, 
										  1, 
										  4, 
										  1});
			// Matches startSymbol set above. Its value 104 is the highest in the table, and its
			// widths 2,1,1,2,1,4 sum to 11.
			this.firstVariable['ý'] = new MivaFen.Xamarin.Android.PathAttribute('ý', 104, new Byte[] {
										  2, 
										  1, 
										  1, 
										  2, 
										  1, 
										  4});
			// The only entry with value -1 and the only one with seven widths. They total
			// 2+3+3+1+1+1+2 = 13, not 11, so code that reads these arrays cannot assume six
			// elements.
			this.firstVariable['ÿ'] = new MivaFen.Xamarin.Android.PathAttribute('ÿ', -1, new Byte[] {
										  2, 
										  3, 
										  3, 
										  1, 
										  1, 
										  1, 
										  2});
			// By this point the table holds 105 keys: 96 printable characters, seven special
			// characters with values 96 to 102, the start entry and the -1 entry.
			return;
		}
		
		/// <summary>
		/// Supplies the text that gets encoded. This override changes nothing, so each character
		/// must already be a key this class can look up.
		/// </summary>
		protected override String GetDataToEncode(String originalData) {
			// The same reference comes back, so a null or empty argument reaches the caller as
			// null or empty.
			return originalData;
		}
	}
}
