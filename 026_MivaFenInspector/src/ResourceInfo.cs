/*
 * Fills a character-keyed table of ComponentAttribute entries and uses it to measure characters,
 * lay them out as alternating segments and gaps, and derive one char from a text. CopyAssembly
 * adds the entries to the inherited previousVariable and sets urlHandle to 0.15625 along with
 * three inherited fields. RebuildNetwork, OrderCondition and SplitTeltanex each look characters up
 * in previousVariable, so they depend on the entries CopyAssembly adds. RebuildNetwork and
 * OrderCondition also read urlHandle at call time, and RegisterVector can change it between calls.
 * urlHandle is the only state declared here; everything else is inherited from ActionHelper.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Keeps no per-call state of its own. Each override reads previousVariable fresh on every
    /// call, so entries added or replaced later are seen by the next call.
    /// </summary>
    public class ResourceInfo : ActionHelper
    {

        /// <summary>
        /// Backing field for RegisterVector. It stays at the double default of 0 until CopyAssembly
        /// or the setter assigns it. While it is 0, RebuildNetwork passes 0 to OrderPackage and
        /// OrderCondition's short steps have zero length.
        /// </summary>
        protected double urlHandle;


        /// <summary>
        /// Leaves DeleteOptions and every inherited field untouched. Anything that must be set
        /// comes from the base class or from later assignments.
        /// </summary>
        public ResourceInfo()
        {

        }

        /// <summary>
        /// Stores the argument in the inherited DeleteOptions unchanged. The string is not checked
        /// here, so null or empty passes straight through.
        /// </summary>
        public ResourceInfo(string firstContainer)
        {
            DeleteOptions = firstContainer;
        }


        /// <summary>
        /// Scale factor for short dashes and short gaps. RebuildNetwork, OrderCondition and
        /// SplitTeltanex all read it live, so changing it after layout changes every later
        /// measurement.
        /// </summary>
        public double RegisterVector
        {
            // Returns the current factor with no caching. A change made through the setter shows
            // in the very next measurement.
            get
            {
                return urlHandle;
            }

            // Has no range check, so zero, negative or NaN values are stored as given.
            // OrderCondition multiplies addressSet by this value for every short step. Zero makes
            // those steps advance nothing, and a negative value moves the position backwards.
            set
            {
                urlHandle = value;
            }
        }


        /// <summary>
        /// Sets the scale and shared fields first, then adds the table entries. Each entry is a
        /// char key mapped to a ComponentAttribute built from a char, the value 1 and a byte array.
        /// Because urlHandle is assigned here, any value set through RegisterVector before this
        /// method runs is replaced.
        /// </summary>
        protected override void CopyAssembly()
        {
            activeReason = (char)91;
            syncObject = (char)93;

            // Sets the short-step factor used by the measuring methods, 0.15625, which is exactly
            // 5/32. With addressSet = 32, a short step in OrderCondition advances 32 × 0.15625 =
            // 5.
            urlHandle = 0.156250;

            // Sets an inherited field that nothing in this class reads. Its effect lies wherever
            // ActionHelper uses currentManager.
            currentManager = 13.2;



            // Each line below adds one key with its own data. The keys must differ from one
            // another and from any key already in previousVariable, because the collection's Add
            // call receives each key once.
            previousVariable.Add((char)8211, new ComponentAttribute((char)126, 1, new byte[] { 0xb3, 0xe5, 6, 0x98, 7, 0x40, 0, 0x62, 0x24, 0, 0, 0, 0x40, 2, 7, 0, 0xa4 }));

            previousVariable.Add((char)8212, new ComponentAttribute((char)189, 1, new byte[] { 0xb5, 0xe5, 6, 0x9c, 7, 0x40, 0, 0xb3, 0x2c, 0, 0, 0, 0x40, 2, 7, 0, 0xb4 }));

            previousVariable.Add((char)8213, new ComponentAttribute((char)124, 1, new byte[] { 0xb3, 0xe5, 6, 0x98, 7, 0x40, 0, 0x24, 0x24, 0, 0, 0, 0x40, 2, 7, 0, 0xa4 }));

            // Keys 8216 and 8217 are given identical arguments. Code that looks either key up
            // receives equal data in separate ComponentAttribute objects.
            previousVariable.Add((char)8216, new ComponentAttribute((char)39, 1, new byte[] { 0x40, 0xa3, 2, 0xa1, 8, 0x1c, 0, 0, 0x30, 0, 0, 0, 0x7a, 0, 9, 0, 0xb9 }));

            previousVariable.Add((char)8217, new ComponentAttribute((char)39, 1, new byte[] { 0x40, 0xa3, 2, 0xa1, 8, 0x1c, 0, 0, 0x30, 0, 0, 0, 0x7a, 0, 9, 0, 0xb9 }));

            // Keys 8220 and 8221 likewise share identical arguments, so they measure and lay out
            // the same way.
            previousVariable.Add((char)8220, new ComponentAttribute((char)34, 1, new byte[] { 0x40, 0xa3, 2, 0x40, 9, 0x1c, 0, 0x40, 0x30, 0, 0, 0, 0x7a, 0, 9, 0, 0x40 }));

            previousVariable.Add((char)8221, new ComponentAttribute((char)34, 1, new byte[] { 0x40, 0xa3, 2, 0x40, 9, 0x1c, 0, 0x40, 0x30, 0, 0, 0, 0x7a, 0, 9, 0, 0x40 }));

            previousVariable.Add((char)8222, new ComponentAttribute((char)34, 1, new byte[] { 0xb3, 0xe5, 2, 0x40, 9, 0x1c, 0, 0x40, 0x24, 0, 0, 0, 0x92, 0, 9, 0, 0x40 }));

            previousVariable.Add((char)8226, new ComponentAttribute((char)111, 1, new byte[] { 0xa4, 0xb8, 6, 0x40, 8, 0x26, 0, 0x32, 0x24, 0, 0, 0, 0x40, 2, 7, 0, 0xa4 }));

            previousVariable.Add((char)8240, new ComponentAttribute((char)111, 1, new byte[] { 0, 0xa3, 0, 0xb3, 8, 0x26, 0, 0, 0x24, 0, 0, 0, 0x40, 2, 7, 0, 0 }));

            previousVariable.Add((char)8249, new ComponentAttribute((char)41, 1, new byte[] { 0, 0xa3, 0, 0x9e, 8, 0x51, 0, 0, 0x2b, 0, 0, 0, 0x40, 2, 7, 0, 0 }));

            previousVariable.Add((char)8250, new ComponentAttribute((char)40, 1, new byte[] { 0xb3, 0xe5, 0, 0x9e, 8, 0x51, 0, 0, 0x2b, 0, 0, 0, 0x40, 2, 7, 0, 0 }));

            previousVariable.Add((char)8251, new ComponentAttribute((char)89, 1, new byte[] { 0xa4, 0xb8, 8, 0x2d, 11, 0, 0, 0xb3, 0x49, 0, 0, 0, 0x90, 2, 0x10, 0, 0x40 }));

            previousVariable.Add((char)8260, new ComponentAttribute((char)42, 1, new byte[] { 0xa4, 0xd0, 0xa1, 0, 3, 75, 0, 0x18, 0, 0, 0, 0, 0x20, 3, 3, 0, 0 }));

            previousVariable.Add((char)8592, new ComponentAttribute((char)92, 1, new byte[] { 0x99, 0x44, 0x4a, 0, 0xa, 0x40, 0, 0xb3, 4, 0, 0, 0, 0x46, 8, 0xb, 0, 0xb }));

            previousVariable.Add((char)8594, new ComponentAttribute((char)45, 1, new byte[] { 0, 0x1e, 0x50, 0, 0xa, 0x40, 0, 0x40, 0x60, 0, 0, 0, 0x46, 8, 0xb, 0, 0x9b }));

            previousVariable.Add((char)8596, new ComponentAttribute((char)109, 1, new byte[] { 0x9b, 0x44, 0x47, 0, 0x10, 0x12, 0, 0xb3, 0x49, 0, 0, 0, 0x43, 0xe, 12, 0, 0xfe }));

            previousVariable.Add((char)8597, new ComponentAttribute((char)89, 1, new byte[] { 0x8e, 0x42, 0, 0, 9, 0x40, 0, 0x4c, 0x44, 0, 0, 0, 0x84, 8, 0xe, 0, 0 }));

            previousVariable.Add((char)8656, new ComponentAttribute((char)92, 1, new byte[] { 0xb3, 0x57, 0x52, 0, 9, 0x62, 0, 0x32, 0x44, 0, 0, 0, 0x4f, 8, 0xa, 0, 0xb }));

            previousVariable.Add((char)8657, new ComponentAttribute((char)89, 1, new byte[] { 0xa4, 0x73, 0, 0, 0xb, 0x40, 0, 0x18, 0x40, 0, 0, 0, 0x88, 9, 11, 0, 0 }));

            previousVariable.Add((char)8658, new ComponentAttribute((char)45, 1, new byte[] { 0, 0x40, 0x58, 0, 9, 0x62, 0, 0x18, 0x40, 0, 0, 0, 0x4c, 8, 0xa, 0, 0x9b }));

            previousVariable.Add((char)8660, new ComponentAttribute((char)109, 1, new byte[] { 0xb3, 0x69, 0x52, 0, 10, 0x52, 0, 0x32, 0x40, 0, 0, 0, 0x54, 0xe, 10, 0, 0xfe }));

            previousVariable.Add((char)8704, new ComponentAttribute((char)65, 1, new byte[] { 0xa4, 0x90, 6, 0, 8, 0x65, 0, 0x32, 0x40, 0, 0, 0, 100, 10, 7, 0, 0xa4 }));

            previousVariable.Add((char)8706, new ComponentAttribute((char)100, 1, new byte[] { 0xb1, 0xbd, 8, 0, 0xd, 0x66, 0, 0xb3, 0x55, 0, 0, 0, 0x4e, 10, 0x11, 0, 0xb2 }));

            previousVariable.Add((char)8807, new ComponentAttribute((char)34, 1, new byte[] { 0xb1, 0xba, 1, 0, 9, 0x40, 0, 0x37, 0x44, 0, 0, 0, 0x40, 12, 0xb, 0, 0xb1 }));

            previousVariable.Add((char)8869, new ComponentAttribute((char)62, 1, new byte[] { 0xa4, 0xd0, 0, 0, 7, 0x12, 0, 0xb3, 0x44, 0, 0, 0, 0xa9, 5, 7, 0, 0x40 }));

            previousVariable.Add((char)8901, new ComponentAttribute((char)42, 1, new byte[] { 0, 0xac, 0, 0, 7, 0x44, 0, 0x10, 0, 0, 0, 0, 0x46, 3, 6, 0, 0 }));

            previousVariable.Add((char)8942, new ComponentAttribute((char)124, 1, new byte[] { 0x40, 0xa3, 0, 0, 3, 0x5b, 0, 9, 0, 0, 0, 0, 0x44, 7, 3, 0, 0x40 }));

            previousVariable.Add((char)8943, new ComponentAttribute((char)111, 1, new byte[] { 0xb3, 0xe5, 0, 0, 10, 0x26, 0, 0x37, 0, 0, 0, 0, 0x42, 4, 10, 0, 0x40 }));

            previousVariable.Add((char)8944, new ComponentAttribute((char)111, 1, new byte[] { 4, 0xb2, 0, 0, 10, 0x26, 0, 0x37, 0, 0, 0, 0, 0x42, 4, 9, 0, 3 }));

            previousVariable.Add((char)8945, new ComponentAttribute((char)111, 1, new byte[] { 3, 230, 0, 0, 10, 0x26, 0, 0x6d, 0, 0, 0, 0, 0x42, 4, 9, 0, 4 }));

            previousVariable.Add((char)8946, new ComponentAttribute((char)58, 1, new byte[] { 0x2c, 0x41, 0, 0, 10, 0x51, 0, 9, 0, 0, 0, 0, 0x44, 9, 6, 0, 0x2c }));

            previousVariable.Add((char)8948, new ComponentAttribute((char)58, 1, new byte[] { 0x2c, 0x41, 0, 0, 10, 0x51, 0, 226, 0, 0, 0, 0, 0x34, 16, 8, 0, 0x2c }));

            previousVariable.Add((char)8949, new ComponentAttribute((char)65, 1, new byte[] { 0x36, 0x94, 8, 0, 0xd, 0x65, 0, 0xb3, 0x5a, 0, 0, 0, 0x53, 11, 0x11, 0, 0x36 }));

            previousVariable.Add((char)8950, new ComponentAttribute((char)65, 1, new byte[] { 0xb3, 0xe5, 6, 0, 8, 0x65, 0, 0xb3, 0x46, 0, 0, 0, 0x5e, 0xd, 7, 0, 0xa4 }));

            previousVariable.Add((char)8951, new ComponentAttribute((char)112, 1, new byte[] { 0x35, 0x35, 7, 0, 12, 0x26, 0, 0xb3, 0x4d, 0, 0, 0, 0x54, 11, 13, 0, 0xa4 }));

            previousVariable.Add((char)8952, new ComponentAttribute((char)65, 1, new byte[] { 0xb3, 0xe5, 6, 0, 8, 0x65, 0, 0xb3, 0x46, 0, 0, 0, 0x5c, 0xe, 7, 0, 0xa4 }));

            previousVariable.Add((char)8953, new ComponentAttribute((char)112, 1, new byte[] { 0x35, 0x35, 7, 0, 12, 0x26, 0, 0xb3, 0x4d, 0, 0, 0, 0x52, 12, 13, 0, 0xa4 }));

            previousVariable.Add((char)8962, new ComponentAttribute((char)94, 1, new byte[] { 0xb3, 0xe5, 0, 0, 7, 0x5f, 0, 0xb3, 0x3d, 0, 0, 0, 0xb1, 5, 5, 0, 0 }));

            previousVariable.Add((char)9168, new ComponentAttribute((char)95, 1, new byte[] { 0x40, 0xa3, 0, 0, 4, 0xb4, 0, 9, 0, 0, 0, 0, 0x78, 5, 4, 0, 0x40 }));

            // The entries from here through 9586 mostly share the pattern 0, 8 at positions four
            // and five. Several neighbouring keys, such as 9577/9578, 9579/9580, 9581/9582,
            // 9583/9584 and 9585/9586, repeat the same arguments.
            previousVariable.Add((char)9472, new ComponentAttribute((char)100, 1, new byte[] { 0xb3, 0xe5, 0x40, 0, 4, 0x40, 0, 0x18, 0, 0, 0, 0, 0xa3, 0, 4, 0, 0x40 }));

            previousVariable.Add((char)9474, new ComponentAttribute((char)124, 1, new byte[] { 0x8e, 0xdc, 0, 0, 3, 0x12, 0, 0x37, 0, 0, 0, 0, 0x78, 4, 3, 0, 0 }));

            previousVariable.Add((char)9484, new ComponentAttribute((char)44, 1, new byte[] { 0x74, 0xb1, 0x12, 0, 8, 0x40, 0x12, 0xb2, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9488, new ComponentAttribute((char)46, 1, new byte[] { 0xb4, 0xb5, 0x40, 0, 8, 0x40, 0x40, 0xff, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9492, new ComponentAttribute((char)96, 1, new byte[] { 0x8e, 0xdc, 0x12, 0, 8, 0x40, 0x12, 0xff, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9496, new ComponentAttribute((char)39, 1, new byte[] { 0xb6, 0xa2, 0x12, 0, 8, 0x40, 0x12, 0xff, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9500, new ComponentAttribute((char)62, 1, new byte[] { 0x9b, 0xc6, 0x40, 0, 8, 0x12, 0x46, 0xff, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9508, new ComponentAttribute((char)60, 1, new byte[] { 0x9d, 0xc4, 0x40, 0, 8, 0x12, 0x46, 0xb2, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9516, new ComponentAttribute((char)94, 1, new byte[] { 0xa1, 0xc0, 0x40, 0, 8, 0x12, 0x40, 0x26, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9524, new ComponentAttribute((char)118, 1, new byte[] { 0xa3, 0xc3, 0x40, 0, 8, 0x12, 0x46, 0xff, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9532, new ComponentAttribute((char)109, 1, new byte[] { 0xa0, 0xbf, 0x12, 0, 8, 0x40, 0x12, 0xb2, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9552, new ComponentAttribute((char)58, 1, new byte[] { 0xa2, 0xc5, 0x40, 0, 8, 0x40, 0, 0x25, 0, 0, 0, 0, 0xa3, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9553, new ComponentAttribute((char)115, 1, new byte[] { 0x9d, 0xc3, 0, 0, 8, 0x12, 0, 0x25, 0, 0, 0, 0, 0x78, 3, 8, 0, 0x40 }));

            previousVariable.Add((char)9554, new ComponentAttribute((char)39, 1, new byte[] { 0x8d, 0xc5, 0x12, 0, 8, 0x12, 0x12, 0xfe, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9555, new ComponentAttribute((char)118, 1, new byte[] { 0xc9, 0xca, 0x12, 0, 8, 0x12, 0x12, 0xff, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9556, new ComponentAttribute((char)43, 1, new byte[] { 0xc9, 0xca, 0x12, 0, 8, 0x40, 0x12, 0xb2, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9557, new ComponentAttribute((char)46, 1, new byte[] { 0x9a, 0xba, 0x40, 0, 8, 0x12, 0x46, 0xfe, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9558, new ComponentAttribute((char)96, 1, new byte[] { 0x9a, 0xcc, 0x12, 0, 8, 0x12, 0x12, 0xff, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9559, new ComponentAttribute((char)39, 1, new byte[] { 0xcb, 0x85, 0x40, 0, 8, 0x12, 0x46, 0xff, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9560, new ComponentAttribute((char)62, 1, new byte[] { 0xde, 0x84, 0x40, 0, 8, 0x12, 0x46, 0xff, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9561, new ComponentAttribute((char)60, 1, new byte[] { 0xd2, 0xb2, 0x40, 0, 8, 0x12, 0x46, 0xfe, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9562, new ComponentAttribute((char)43, 1, new byte[] { 0xd7, 0xb9, 0x12, 0, 8, 0x40, 0x12, 0xff, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9563, new ComponentAttribute((char)95, 1, new byte[] { 0x8c, 0xd0, 0, 0, 8, 0x40, 0x40, 0xfe, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9564, new ComponentAttribute((char)126, 1, new byte[] { 0xa2, 0xe4, 0, 0, 8, 0x40, 0x40, 0xff, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9565, new ComponentAttribute((char)39, 1, new byte[] { 0x8d, 0xc4, 0x40, 0, 8, 0x40, 0, 0xff, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9566, new ComponentAttribute((char)96, 1, new byte[] { 0x8d, 0xce, 0x40, 0, 8, 0x40, 0, 0xff, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9567, new ComponentAttribute((char)46, 1, new byte[] { 0xa7, 0xc2, 0x40, 0, 8, 0x40, 0x46, 0xfe, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9568, new ComponentAttribute((char)43, 1, new byte[] { 0xa7, 0xc2, 0x40, 0, 8, 0x12, 0x46, 0xfe, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9569, new ComponentAttribute((char)111, 1, new byte[] { 0xc1, 0x9a, 0x40, 0, 8, 0x12, 0x40, 0xfe, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9570, new ComponentAttribute((char)126, 1, new byte[] { 0xd1, 0xa9, 0x40, 0, 8, 0x12, 0x40, 0xfe, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9571, new ComponentAttribute((char)39, 1, new byte[] { 0xc0, 0x9c, 0x40, 0, 8, 0x40, 0, 0xfe, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9572, new ComponentAttribute((char)96, 1, new byte[] { 0xc0, 0xa6, 0x40, 0, 8, 0x40, 0, 0xfe, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9573, new ComponentAttribute((char)45, 1, new byte[] { 0xb3, 0x86, 0x40, 0, 8, 0x12, 0x40, 0xfe, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9574, new ComponentAttribute((char)92, 1, new byte[] { 0xb3, 0x8e, 0x40, 0, 8, 0x12, 0x40, 0xfe, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9575, new ComponentAttribute((char)39, 1, new byte[] { 0xd2, 0x88, 0x40, 0, 8, 0x40, 0, 0xfe, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9576, new ComponentAttribute((char)96, 1, new byte[] { 0xd2, 0x92, 0x40, 0, 8, 0x40, 0, 0xfe, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9577, new ComponentAttribute((char)43, 1, new byte[] { 0xbb, 0x8c, 0x40, 0, 8, 0x12, 0x40, 0xff, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9578, new ComponentAttribute((char)43, 1, new byte[] { 0xbb, 0x8c, 0x40, 0, 8, 0x12, 0x40, 0xff, 0, 0, 0, 0, 0xfe, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9579, new ComponentAttribute((char)43, 1, new byte[] { 0xf3, 0xa4, 0x40, 0, 8, 0x12, 0x46, 0xb2, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9580, new ComponentAttribute((char)43, 1, new byte[] { 0xf3, 0xa4, 0x40, 0, 8, 0x12, 0x46, 0xb2, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9581, new ComponentAttribute((char)118, 1, new byte[] { 0xfd, 0xaf, 0x40, 0, 8, 0x12, 0x40, 0xb2, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9582, new ComponentAttribute((char)118, 1, new byte[] { 0xfd, 0xaf, 0x40, 0, 8, 0x12, 0x40, 0xb2, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9583, new ComponentAttribute((char)109, 1, new byte[] { 0x9e, 0xc2, 0x40, 0, 8, 0x12, 0x40, 0xfe, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9584, new ComponentAttribute((char)109, 1, new byte[] { 0x9e, 0xc2, 0x40, 0, 8, 0x12, 0x40, 0xfe, 0, 0, 0, 0, 0xb2, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9585, new ComponentAttribute((char)109, 1, new byte[] { 0xc3, 0xc3, 0x40, 0, 8, 0x12, 0x40, 0xfe, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9586, new ComponentAttribute((char)109, 1, new byte[] { 0xc3, 0xc3, 0x40, 0, 8, 0x12, 0x40, 0xfe, 0, 0, 0, 0, 0xff, 0, 8, 0, 0x40 }));

            previousVariable.Add((char)9600, new ComponentAttribute((char)35, 1, new byte[] { 0x40, 0xa3, 1, 0x3f, 9, 19, 0, 0x18, 0, 0, 0, 0, 0x74, 1, 9, 0, 0x40 }));

            previousVariable.Add((char)9604, new ComponentAttribute((char)97, 1, new byte[] { 0x74, 0xa4, 1, 0xc9, 3, 9, 0, 0x12, 0, 0, 0, 0, 0x38, 1, 3, 0, 0x74 }));

            previousVariable.Add((char)9608, new ComponentAttribute((char)35, 1, new byte[] { 0x40, 0xa3, 1, 0, 9, 0x13, 0, 9, 0, 0, 0, 0, 0x74, 1, 9, 0, 0x40 }));

            previousVariable.Add((char)9612, new ComponentAttribute((char)35, 1, new byte[] { 0x74, 0x31, 1, 0, 10, 0x13, 0, 9, 0, 0, 0, 0, 0x74, 1, 10, 0, 0x74 }));

            previousVariable.Add((char)9616, new ComponentAttribute((char)35, 1, new byte[] { 0x74, 0x31, 1, 0, 4, 0x13, 0, 9, 0, 0, 0, 0, 0x74, 1, 4, 0, 0x74 }));

            previousVariable.Add((char)9617, new ComponentAttribute((char)96, 1, new byte[] { 0x9b, 0xa3, 0x41, 0, 7, 0x33, 0, 0x12, 0, 0, 0, 0, 0x77, 1, 7, 0, 0 }));

            previousVariable.Add((char)9618, new ComponentAttribute((char)32, 1, new byte[] { 0x40, 0xa3, 0x41, 0, 6, 0x33, 0, 0x12, 0, 0, 0, 0, 0x77, 1, 6, 0, 0x40 }));

            previousVariable.Add((char)9619, new ComponentAttribute((char)32, 1, new byte[] { 0x40, 0xa3, 1, 0, 3, 0x33, 0, 0x12, 0, 0, 0, 0, 0x77, 1, 3, 0, 0x40 }));

            previousVariable.Add((char)9632, new ComponentAttribute((char)45, 1, new byte[] { 0x99, 0x47, 0, 0, 11, 13, 0, 0xb2, 0x59, 0, 0, 0, 0xa6, 2, 0x13, 0, 0x40 }));

            previousVariable.Add((char)9633, new ComponentAttribute((char)45, 1, new byte[] { 0x99, 0x47, 0, 0, 11, 13, 0, 0xb1, 0x59, 0, 0, 0, 0xa6, 2, 0x13, 0, 0x40 }));

            // Keys 9643 and 9644 are built with identical arguments, so they behave the same in
            // every method below.
            previousVariable.Add((char)9643, new ComponentAttribute((char)111, 1, new byte[] { 0x40, 0xa3, 0x85, 0, 6, 0x24, 0, 0x9f, 0x24, 0, 0, 0, 0x40, 3, 6, 0, 0x40 }));

            previousVariable.Add((char)9644, new ComponentAttribute((char)111, 1, new byte[] { 0x40, 0xa3, 0x85, 0, 6, 0x24, 0, 0x9f, 0x24, 0, 0, 0, 0x40, 3, 6, 0, 0x40 }));

            previousVariable.Add((char)9647, new ComponentAttribute((char)111, 1, new byte[] { 0xa2, 0xac, 0xdb, 0, 4, 0x26, 0, 0x37, 0x24, 0, 0, 0, 0x40, 3, 4, 0, 0 }));

            previousVariable.Add((char)9648, new ComponentAttribute((char)111, 1, new byte[] { 0x90, 0x9b, 0x4f, 0, 10, 0x11, 0, 0xb3, 0x4b, 0, 0, 0, 0x40, 3, 7, 0, 0x40 }));

            previousVariable.Add((char)9649, new ComponentAttribute((char)111, 1, new byte[] { 0xa2, 0xb0, 0x85, 0, 10, 0x11, 0, 0xb3, 0x37, 0, 0, 0, 0x40, 3, 8, 0, 0 }));

            previousVariable.Add((char)9650, new ComponentAttribute((char)94, 1, new byte[] { 0xb3, 0xe5, 0, 0, 9, 0x60, 0, 0xb3, 0x46, 0, 0, 0, 0x92, 0, 9, 0, 0 }));

            previousVariable.Add((char)9658, new ComponentAttribute((char)62, 1, new byte[] { 0xa4, 0xd0, 0, 0, 9, 0x8a, 0, 0xb3, 0x44, 0, 0, 0, 0x82, 0, 9, 0, 0x40 }));

            previousVariable.Add((char)9660, new ComponentAttribute((char)118, 1, new byte[] { 0xa3, 0xc3, 9, 0, 9, 0x8a, 0, 0xb3, 0x44, 0, 0, 0, 0x82, 0, 9, 0, 0x40 }));

            previousVariable.Add((char)9668, new ComponentAttribute((char)60, 1, new byte[] { 0x9d, 0xc4, 0, 0, 9, 0x60, 0, 0xb3, 0x44, 0, 0, 0, 0x82, 0, 9, 0, 0x40 }));

            previousVariable.Add((char)9674, new ComponentAttribute((char)79, 1, new byte[] { 0xb3, 0xe5, 0x40, 0, 9, 0x40, 0, 0x9f, 0x24, 0, 0, 0, 0x81, 3, 9, 0, 0x40 }));

            previousVariable.Add((char)9675, new ComponentAttribute((char)79, 1, new byte[] { 0xa2, 0xac, 0xdb, 0, 8, 0x24, 0, 0x37, 0x24, 0, 0, 0, 0x40, 3, 8, 0, 0 }));

            previousVariable.Add((char)9679, new ComponentAttribute((char)111, 1, new byte[] { 0xa4, 0xb8, 6, 0, 8, 0x24, 0, 0x32, 0x24, 0, 0, 0, 0x40, 3, 7, 0, 0x40 }));

            previousVariable.Add((char)9689, new ComponentAttribute((char)79, 1, new byte[] { 0xa2, 0xab, 6, 0, 7, 0x24, 0, 0x32, 0x24, 0, 0, 0, 0x40, 3, 7, 0, 0x40 }));

            previousVariable.Add((char)9690, new ComponentAttribute((char)79, 1, new byte[] { 0xa2, 0xab, 6, 0, 9, 0x24, 0, 0x32, 0x24, 0, 0, 0, 0x40, 3, 7, 0, 0 }));

            previousVariable.Add((char)9691, new ComponentAttribute((char)79, 1, new byte[] { 0x8f, 0xc0, 6, 0, 9, 0x24, 0, 0x32, 0x24, 0, 0, 0, 0x40, 3, 7, 0, 0 }));

            previousVariable.Add((char)9698, new ComponentAttribute((char)124, 1, new byte[] { 0xa0, 0xd8, 3, 0, 9, 14, 0, 10, 6, 0, 0, 0, 0, 13, 9, 0, 0 }));

            previousVariable.Add((char)9700, new ComponentAttribute((char)30, 1, new byte[] { 0xb3, 0xe5, 0x15, 0, 3, 12, 0, 9, 2, 0, 0, 0, 0, 4, 3, 0, 0x15 }));

            previousVariable.Add((char)9701, new ComponentAttribute((char)118, 1, new byte[] { 0x40, 0xa3, 0x12, 0, 3, 14, 0, 9, 9, 0, 0, 0, 0, 13, 3, 0, 0x12 }));

            previousVariable.Add((char)9702, new ComponentAttribute((char)89, 1, new byte[] { 0xa2, 0xab, 7, 0, 3, 14, 0, 9, 9, 0, 0, 0, 0, 13, 3, 0, 7 }));

            previousVariable.Add((char)9703, new ComponentAttribute((char)40, 1, new byte[] { 0xa2, 0xab, 7, 0, 10, 0x26, 0, 9, 9, 0, 0, 0, 0, 13, 33, 0, 7 }));

            previousVariable.Add((char)9704, new ComponentAttribute((char)33, 1, new byte[] { 0xb3, 0xe5, 7, 0, 8, 0x26, 0, 9, 9, 0, 0, 0, 0, 13, 23, 0, 7 }));

            previousVariable.Add((char)9753, new ComponentAttribute((char)111, 1, new byte[] { 0xff, 0xa0, 0, 0, 10, 0x26, 0, 9, 9, 0, 0, 0, 0, 13, 33, 0, 7 }));

            previousVariable.Add((char)9758, new ComponentAttribute((char)27, 1, new byte[] { 0xb3, 0xe5, 0, 0, 7, 0x24, 0, 211, 0x30, 0, 0, 0, 0x95, 3, 5, 0, 0 }));

            previousVariable.Add((char)9792, new ComponentAttribute((char)94, 1, new byte[] { 0xff, 0xbb, 3, 0, 9, 110, 0, 9, 0x24, 0, 0, 0, 0, 7, 9, 0, 2 }));

            previousVariable.Add((char)9794, new ComponentAttribute((char)29, 1, new byte[] { 0xff, 0xa4, 3, 0, 9, 110, 0, 9, 0x24, 0, 0, 0, 0, 7, 9, 0, 2 }));
        }


        /// <summary>
        /// Returns the looked-up component's OrderPackage result for the current urlHandle.
        /// Changing RegisterVector therefore changes the result of later calls for the same
        /// character.
        /// </summary>
        internal override double RebuildNetwork(char firstContainer)
        {
            ComponentAttribute component = previousVariable[firstContainer];
            // Returns 0 when the lookup gives null, so callers get a zero measurement instead of
            // an exception from this line.
            return component != null ? component.OrderPackage(urlHandle) : 0;
        }


        /// <summary>
        /// Walks the character's SplitBookmark and advances a running position through alternating
        /// segments and gaps, with addressSet as the full step. Segments are emitted through
        /// userDataToken.OrderPackage, passing userDataDisposed, currentNode and sessionInstance
        /// through unchanged. The return value is the total advance.
        /// </summary>
        internal override double OrderCondition(char firstContainer, double activeAddress, double userDataDisposed, double currentNode, double addressSet)
        {
            ComponentAttribute component = previousVariable[firstContainer];

            // Keeps the caller's starting offset so the return value can exclude it and report
            // only the distance advanced.
            double startingOffset = activeAddress;
            // Moves the start into the frame offset by outputPosition. The OrderPackage calls
            // receive this shifted position, while the return value subtracts the shift again.
            activeAddress = outputPosition + activeAddress;

            if (component != null)
            {
                // Reads only indices 0, 7, 14 and so on; the elements in between are never
                // examined here. For a 17-element array the loop runs three times, at indices 0, 7
                // and 14.
                for (int order = 0; order < component.SplitBookmark.Length; order += 7)
                {
                    // Even-numbered steps are segments that are emitted and advanced over;
                    // odd-numbered steps are gaps that only advance. With a 17-element array,
                    // indices 0 and 14 are segments and index 7 is a gap.
                    if ((order / 7) % 2 == 0)
                    {
                        // Any non-zero value at the step index selects a short segment of
                        // addressSet × urlHandle; zero selects a full addressSet.
                        if (component.SplitBookmark[order] > 0x00)
                        {
                            // Starts the emitted segment nextPropStore/2 after the step start and
                            // shortens it by nextPropStore, so half of nextPropStore is trimmed
                            // from each end. With addressSet = 32, urlHandle = 0.15625 and
                            // nextPropStore = 1, the segment starts 0.5 in, is 4 long, and the
                            // position advances by 5.
                            userDataToken.OrderPackage(activeAddress + nextPropStore / 2, userDataDisposed, addressSet * urlHandle - nextPropStore, currentNode, sessionInstance);
                            activeAddress += addressSet * urlHandle;
                        }
                        else
                        {
                            // Full-length segment with the same trim. With addressSet = 32 and
                            // nextPropStore = 1, the segment starts 0.5 in and is 31 long.
                            userDataToken.OrderPackage(activeAddress + nextPropStore / 2, userDataDisposed, addressSet - nextPropStore, currentNode, sessionInstance);
                            // The advance uses the untrimmed length, so the trim never shifts
                            // later steps.
                            activeAddress += addressSet;
                        }
                    }
                    else
                    {
                        // Gaps use a different threshold from segments. Only values above 0xF0
                        // make a short gap; anything from 0 to 0xF0 gives a full addressSet gap.
                        if (component.SplitBookmark[order] > 0xF0)
                        {
                            activeAddress += addressSet * urlHandle;
                        }
                        else
                        {
                            activeAddress += addressSet;
                        }
                    }
                }
            }

            // Removes both the outputPosition shift and the caller's start, leaving the summed
            // advances. With addressSet = 32 and urlHandle = 0.15625, a short segment, a full gap
            // and a full segment return 5 + 32 + 32 = 69. A null component returns 0.
            return activeAddress - outputPosition - startingOffset;
        }

        /// <summary>
        /// Produces a single-char array from the text held in versionMap when fontMap is set, and
        /// null otherwise. The char depends only on the sum of ReduceAspect over the text's
        /// characters.
        /// </summary>
        protected internal override char[] SplitTeltanex()
        {
            // When fontMap is false, the method skips all lookups and returns null straight away.
            if (fontMap)
            {
                // Fixed starting value for the sum. For an empty text the loop adds nothing, and
                // the value stays 0x4123 = 16675.
                int hash = 0x4123;
                // Converts the stored versionMap through DeleteResource. The loop below reads the
                // resulting string one character at a time.
                string textValue = DeleteResource(versionMap);

                for (int order = 0; order < textValue.Length; order++)
                {
                    // Looks each character up in the same table the measuring methods use. Unlike
                    // those methods, the result is used without a null check before ReduceAspect
                    // is read.
                    ComponentAttribute component = previousVariable[textValue[order]];
                    // Order does not affect the total: any permutation of the same characters
                    // gives the same hash.
                    hash += component.ReduceAspect;
                }

                // Reduces the sum modulo 0x9F3B = 40763. C#'s % keeps the sign of the left
                // operand, so a negative sum stays negative. The empty-text value 16675 is below
                // 40763 and passes through unchanged.
                hash = hash % 0x9F3B;

                // Maps the reduced sum to a char through the inherited UpdateStream. The mapping
                // itself is defined in the base class.
                char bind = UpdateStream(hash);

                // Only a non-zero char is wrapped and returned. A zero result falls through to the
                // null return below.
                if (bind > 0)
                {
                    return new char[] { bind };
                }
            }

            // Callers receive null both when fontMap is false and when UpdateStream yields the
            // zero char, so they cannot tell these two cases apart from the result alone.
            return null;
        }

    }
}
