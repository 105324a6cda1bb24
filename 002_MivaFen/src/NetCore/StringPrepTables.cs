namespace MivaFen.NetCore
{
    /// <summary>
    /// The stringprep tables (RFC 3454) that the SASLprep profile (RFC 4013) uses to prepare
    /// passwords, restricted to the Basic Multilingual Plane since passwords are checked one UTF-16
    /// char at a time (code points above U+FFFF show up as surrogates, table C.5).
    /// </summary>
    internal static class StringPrepTables
    {
        // Table A.1 Unassigned code points in Unicode 3.2 (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] Unassigned =
        {
            new[] { '\u0221' }, new[] { '\u0234', '\u024F' }, new[] { '\u02AE', '\u02AF' }, new[] { '\u02EF', '\u02FF' },
            new[] { '\u0350', '\u035F' }, new[] { '\u0370', '\u0373' }, new[] { '\u0376', '\u0379' }, new[] { '\u037B', '\u037D' },
            new[] { '\u037F', '\u0383' }, new[] { '\u038B' }, new[] { '\u038D' }, new[] { '\u03A2' },
            new[] { '\u03CF' }, new[] { '\u03F7', '\u03FF' }, new[] { '\u0487' }, new[] { '\u04CF' },
            new[] { '\u04F6', '\u04F7' }, new[] { '\u04FA', '\u04FF' }, new[] { '\u0510', '\u0530' }, new[] { '\u0557', '\u0558' },
            new[] { '\u0560' }, new[] { '\u0588' }, new[] { '\u058B', '\u0590' }, new[] { '\u05A2' },
            new[] { '\u05BA' }, new[] { '\u05C5', '\u05CF' }, new[] { '\u05EB', '\u05EF' }, new[] { '\u05F5', '\u060B' },
            new[] { '\u060D', '\u061A' }, new[] { '\u061C', '\u061E' }, new[] { '\u0620' }, new[] { '\u063B', '\u063F' },
            new[] { '\u0656', '\u065F' }, new[] { '\u06EE', '\u06EF' }, new[] { '\u06FF' }, new[] { '\u070E' },
            new[] { '\u072D', '\u072F' }, new[] { '\u074B', '\u077F' }, new[] { '\u07B2', '\u0900' }, new[] { '\u0904' },
            new[] { '\u093A', '\u093B' }, new[] { '\u094E', '\u094F' }, new[] { '\u0955', '\u0957' }, new[] { '\u0971', '\u0980' },
            new[] { '\u0984' }, new[] { '\u098D', '\u098E' }, new[] { '\u0991', '\u0992' }, new[] { '\u09A9' },
            new[] { '\u09B1' }, new[] { '\u09B3', '\u09B5' }, new[] { '\u09BA', '\u09BB' }, new[] { '\u09BD' },
            new[] { '\u09C5', '\u09C6' }, new[] { '\u09C9', '\u09CA' }, new[] { '\u09CE', '\u09D6' }, new[] { '\u09D8', '\u09DB' },
            new[] { '\u09DE' }, new[] { '\u09E4', '\u09E5' }, new[] { '\u09FB', '\u0A01' }, new[] { '\u0A03', '\u0A04' },
            new[] { '\u0A0B', '\u0A0E' }, new[] { '\u0A11', '\u0A12' }, new[] { '\u0A29' }, new[] { '\u0A31' },
            new[] { '\u0A34' }, new[] { '\u0A37' }, new[] { '\u0A3A', '\u0A3B' }, new[] { '\u0A3D' },
            new[] { '\u0A43', '\u0A46' }, new[] { '\u0A49', '\u0A4A' }, new[] { '\u0A4E', '\u0A58' }, new[] { '\u0A5D' },
            new[] { '\u0A5F', '\u0A65' }, new[] { '\u0A75', '\u0A80' }, new[] { '\u0A84' }, new[] { '\u0A8C' },
            new[] { '\u0A8E' }, new[] { '\u0A92' }, new[] { '\u0AA9' }, new[] { '\u0AB1' },
            new[] { '\u0AB4' }, new[] { '\u0ABA', '\u0ABB' }, new[] { '\u0AC6' }, new[] { '\u0ACA' },
            new[] { '\u0ACE', '\u0ACF' }, new[] { '\u0AD1', '\u0ADF' }, new[] { '\u0AE1', '\u0AE5' }, new[] { '\u0AF0', '\u0B00' },
            new[] { '\u0B04' }, new[] { '\u0B0D', '\u0B0E' }, new[] { '\u0B11', '\u0B12' }, new[] { '\u0B29' },
            new[] { '\u0B31' }, new[] { '\u0B34', '\u0B35' }, new[] { '\u0B3A', '\u0B3B' }, new[] { '\u0B44', '\u0B46' },
            new[] { '\u0B49', '\u0B4A' }, new[] { '\u0B4E', '\u0B55' }, new[] { '\u0B58', '\u0B5B' }, new[] { '\u0B5E' },
            new[] { '\u0B62', '\u0B65' }, new[] { '\u0B71', '\u0B81' }, new[] { '\u0B84' }, new[] { '\u0B8B', '\u0B8D' },
            new[] { '\u0B91' }, new[] { '\u0B96', '\u0B98' }, new[] { '\u0B9B' }, new[] { '\u0B9D' },
            new[] { '\u0BA0', '\u0BA2' }, new[] { '\u0BA5', '\u0BA7' }, new[] { '\u0BAB', '\u0BAD' }, new[] { '\u0BB6' },
            new[] { '\u0BBA', '\u0BBD' }, new[] { '\u0BC3', '\u0BC5' }, new[] { '\u0BC9' }, new[] { '\u0BCE', '\u0BD6' },
            new[] { '\u0BD8', '\u0BE6' }, new[] { '\u0BF3', '\u0C00' }, new[] { '\u0C04' }, new[] { '\u0C0D' },
            new[] { '\u0C11' }, new[] { '\u0C29' }, new[] { '\u0C34' }, new[] { '\u0C3A', '\u0C3D' },
            new[] { '\u0C45' }, new[] { '\u0C49' }, new[] { '\u0C4E', '\u0C54' }, new[] { '\u0C57', '\u0C5F' },
            new[] { '\u0C62', '\u0C65' }, new[] { '\u0C70', '\u0C81' }, new[] { '\u0C84' }, new[] { '\u0C8D' },
            new[] { '\u0C91' }, new[] { '\u0CA9' }, new[] { '\u0CB4' }, new[] { '\u0CBA', '\u0CBD' },
            new[] { '\u0CC5' }, new[] { '\u0CC9' }, new[] { '\u0CCE', '\u0CD4' }, new[] { '\u0CD7', '\u0CDD' },
            new[] { '\u0CDF' }, new[] { '\u0CE2', '\u0CE5' }, new[] { '\u0CF0', '\u0D01' }, new[] { '\u0D04' },
            new[] { '\u0D0D' }, new[] { '\u0D11' }, new[] { '\u0D29' }, new[] { '\u0D3A', '\u0D3D' },
            new[] { '\u0D44', '\u0D45' }, new[] { '\u0D49' }, new[] { '\u0D4E', '\u0D56' }, new[] { '\u0D58', '\u0D5F' },
            new[] { '\u0D62', '\u0D65' }, new[] { '\u0D70', '\u0D81' }, new[] { '\u0D84' }, new[] { '\u0D97', '\u0D99' },
            new[] { '\u0DB2' }, new[] { '\u0DBC' }, new[] { '\u0DBE', '\u0DBF' }, new[] { '\u0DC7', '\u0DC9' },
            new[] { '\u0DCB', '\u0DCE' }, new[] { '\u0DD5' }, new[] { '\u0DD7' }, new[] { '\u0DE0', '\u0DF1' },
            new[] { '\u0DF5', '\u0E00' }, new[] { '\u0E3B', '\u0E3E' }, new[] { '\u0E5C', '\u0E80' }, new[] { '\u0E83' },
            new[] { '\u0E85', '\u0E86' }, new[] { '\u0E89' }, new[] { '\u0E8B', '\u0E8C' }, new[] { '\u0E8E', '\u0E93' },
            new[] { '\u0E98' }, new[] { '\u0EA0' }, new[] { '\u0EA4' }, new[] { '\u0EA6' },
            new[] { '\u0EA8', '\u0EA9' }, new[] { '\u0EAC' }, new[] { '\u0EBA' }, new[] { '\u0EBE', '\u0EBF' },
            new[] { '\u0EC5' }, new[] { '\u0EC7' }, new[] { '\u0ECE', '\u0ECF' }, new[] { '\u0EDA', '\u0EDB' },
            new[] { '\u0EDE', '\u0EFF' }, new[] { '\u0F48' }, new[] { '\u0F6B', '\u0F70' }, new[] { '\u0F8C', '\u0F8F' },
            new[] { '\u0F98' }, new[] { '\u0FBD' }, new[] { '\u0FCD', '\u0FCE' }, new[] { '\u0FD0', '\u0FFF' },
            new[] { '\u1022' }, new[] { '\u1028' }, new[] { '\u102B' }, new[] { '\u1033', '\u1035' },
            new[] { '\u103A', '\u103F' }, new[] { '\u105A', '\u109F' }, new[] { '\u10C6', '\u10CF' }, new[] { '\u10F9', '\u10FA' },
            new[] { '\u10FC', '\u10FF' }, new[] { '\u115A', '\u115E' }, new[] { '\u11A3', '\u11A7' }, new[] { '\u11FA', '\u11FF' },
            new[] { '\u1207' }, new[] { '\u1247' }, new[] { '\u1249' }, new[] { '\u124E', '\u124F' },
            new[] { '\u1257' }, new[] { '\u1259' }, new[] { '\u125E', '\u125F' }, new[] { '\u1287' },
            new[] { '\u1289' }, new[] { '\u128E', '\u128F' }, new[] { '\u12AF' }, new[] { '\u12B1' },
            new[] { '\u12B6', '\u12B7' }, new[] { '\u12BF' }, new[] { '\u12C1' }, new[] { '\u12C6', '\u12C7' },
            new[] { '\u12CF' }, new[] { '\u12D7' }, new[] { '\u12EF' }, new[] { '\u130F' },
            new[] { '\u1311' }, new[] { '\u1316', '\u1317' }, new[] { '\u131F' }, new[] { '\u1347' },
            new[] { '\u135B', '\u1360' }, new[] { '\u137D', '\u139F' }, new[] { '\u13F5', '\u1400' }, new[] { '\u1677', '\u167F' },
            new[] { '\u169D', '\u169F' }, new[] { '\u16F1', '\u16FF' }, new[] { '\u170D' }, new[] { '\u1715', '\u171F' },
            new[] { '\u1737', '\u173F' }, new[] { '\u1754', '\u175F' }, new[] { '\u176D' }, new[] { '\u1771' },
            new[] { '\u1774', '\u177F' }, new[] { '\u17DD', '\u17DF' }, new[] { '\u17EA', '\u17FF' }, new[] { '\u180F' },
            new[] { '\u181A', '\u181F' }, new[] { '\u1878', '\u187F' }, new[] { '\u18AA', '\u1DFF' }, new[] { '\u1E9C', '\u1E9F' },
            new[] { '\u1EFA', '\u1EFF' }, new[] { '\u1F16', '\u1F17' }, new[] { '\u1F1E', '\u1F1F' }, new[] { '\u1F46', '\u1F47' },
            new[] { '\u1F4E', '\u1F4F' }, new[] { '\u1F58' }, new[] { '\u1F5A' }, new[] { '\u1F5C' },
            new[] { '\u1F5E' }, new[] { '\u1F7E', '\u1F7F' }, new[] { '\u1FB5' }, new[] { '\u1FC5' },
            new[] { '\u1FD4', '\u1FD5' }, new[] { '\u1FDC' }, new[] { '\u1FF0', '\u1FF1' }, new[] { '\u1FF5' },
            new[] { '\u1FFF' }, new[] { '\u2053', '\u2056' }, new[] { '\u2058', '\u205E' }, new[] { '\u2064', '\u2069' },
            new[] { '\u2072', '\u2073' }, new[] { '\u208F', '\u209F' }, new[] { '\u20B2', '\u20CF' }, new[] { '\u20EB', '\u20FF' },
            new[] { '\u213B', '\u213C' }, new[] { '\u214C', '\u2152' }, new[] { '\u2184', '\u218F' }, new[] { '\u23CF', '\u23FF' },
            new[] { '\u2427', '\u243F' }, new[] { '\u244B', '\u245F' }, new[] { '\u24FF' }, new[] { '\u2614', '\u2615' },
            new[] { '\u2618' }, new[] { '\u267E', '\u267F' }, new[] { '\u268A', '\u2700' }, new[] { '\u2705' },
            new[] { '\u270A', '\u270B' }, new[] { '\u2728' }, new[] { '\u274C' }, new[] { '\u274E' },
            new[] { '\u2753', '\u2755' }, new[] { '\u2757' }, new[] { '\u275F', '\u2760' }, new[] { '\u2795', '\u2797' },
            new[] { '\u27B0' }, new[] { '\u27BF', '\u27CF' }, new[] { '\u27EC', '\u27EF' }, new[] { '\u2B00', '\u2E7F' },
            new[] { '\u2E9A' }, new[] { '\u2EF4', '\u2EFF' }, new[] { '\u2FD6', '\u2FEF' }, new[] { '\u2FFC', '\u2FFF' },
            new[] { '\u3040' }, new[] { '\u3097', '\u3098' }, new[] { '\u3100', '\u3104' }, new[] { '\u312D', '\u3130' },
            new[] { '\u318F' }, new[] { '\u31B8', '\u31EF' }, new[] { '\u321D', '\u321F' }, new[] { '\u3244', '\u3250' },
            new[] { '\u327C', '\u327E' }, new[] { '\u32CC', '\u32CF' }, new[] { '\u32FF' }, new[] { '\u3377', '\u337A' },
            new[] { '\u33DE', '\u33DF' }, new[] { '\u33FF' }, new[] { '\u4DB6', '\u4DFF' }, new[] { '\u9FA6', '\u9FFF' },
            new[] { '\uA48D', '\uA48F' }, new[] { '\uA4C7', '\uABFF' }, new[] { '\uD7A4', '\uD7FF' }, new[] { '\uFA2E', '\uFA2F' },
            new[] { '\uFA6B', '\uFAFF' }, new[] { '\uFB07', '\uFB12' }, new[] { '\uFB18', '\uFB1C' }, new[] { '\uFB37' },
            new[] { '\uFB3D' }, new[] { '\uFB3F' }, new[] { '\uFB42' }, new[] { '\uFB45' },
            new[] { '\uFBB2', '\uFBD2' }, new[] { '\uFD40', '\uFD4F' }, new[] { '\uFD90', '\uFD91' }, new[] { '\uFDC8', '\uFDCF' },
            new[] { '\uFDFD', '\uFDFF' }, new[] { '\uFE10', '\uFE1F' }, new[] { '\uFE24', '\uFE2F' }, new[] { '\uFE47', '\uFE48' },
            new[] { '\uFE53' }, new[] { '\uFE67' }, new[] { '\uFE6C', '\uFE6F' }, new[] { '\uFE75' },
            new[] { '\uFEFD', '\uFEFE' }, new[] { '\uFF00' }, new[] { '\uFFBF', '\uFFC1' }, new[] { '\uFFC8', '\uFFC9' },
            new[] { '\uFFD0', '\uFFD1' }, new[] { '\uFFD8', '\uFFD9' }, new[] { '\uFFDD', '\uFFDF' }, new[] { '\uFFE7' },
            new[] { '\uFFEF', '\uFFF8' },
        };

        // Table B.1 Commonly mapped to nothing (RFC 3454).
        internal static readonly char[] MappedToNothing =
        {
            '\u00AD', '\u034F', '\u1806', '\u180B', '\u180C', '\u180D', '\u200B', '\u200C',
            '\u200D', '\u2060', '\uFE00', '\uFE01', '\uFE02', '\uFE03', '\uFE04', '\uFE05',
            '\uFE06', '\uFE07', '\uFE08', '\uFE09', '\uFE0A', '\uFE0B', '\uFE0C', '\uFE0D',
            '\uFE0E', '\uFE0F', '\uFEFF',
        };

        // Table C.1.2 Non-ASCII space characters (RFC 3454).
        internal static readonly char[] NonAsciiSpaces =
        {
            '\u00A0', '\u1680', '\u2000', '\u2001', '\u2002', '\u2003', '\u2004', '\u2005',
            '\u2006', '\u2007', '\u2008', '\u2009', '\u200A', '\u200B', '\u202F', '\u205F',
            '\u3000',
        };

        // Table C.2.1 ASCII control characters (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] AsciiControls =
        {
            new[] { '\u0000', '\u001F' }, new[] { '\u007F' },
        };

        // Table C.2.2 Non-ASCII control characters (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] NonAsciiControls =
        {
            new[] { '\u0080', '\u009F' }, new[] { '\u06DD' }, new[] { '\u070F' }, new[] { '\u180E' },
            new[] { '\u200C', '\u200D' }, new[] { '\u2028', '\u2029' }, new[] { '\u2060', '\u2063' }, new[] { '\u206A', '\u206F' },
            new[] { '\uFEFF' }, new[] { '\uFFF9', '\uFFFC' },
        };

        // Table C.3 Private use (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] PrivateUse =
        {
            new[] { '\uE000', '\uF8FF' },
        };

        // Table C.4 Non-character code points (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] NonCharacters =
        {
            new[] { '\uFDD0', '\uFDEF' }, new[] { '\uFFFE', '\uFFFF' },
        };

        // Table C.5 Surrogate codes (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] Surrogates =
        {
            new[] { '\uD800', '\uDFFF' },
        };

        // Table C.6 Inappropriate for plain text (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] InappropriateForPlainText =
        {
            new[] { '\uFFF9', '\uFFFD' },
        };

        // Table C.7 Inappropriate for canonical representation (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] InappropriateForCanonical =
        {
            new[] { '\u2FF0', '\u2FFB' },
        };

        // Table C.8 Change display properties or are deprecated (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] DisplayPropertyChanges =
        {
            new[] { '\u0340', '\u0341' }, new[] { '\u200E', '\u200F' }, new[] { '\u202A', '\u202E' }, new[] { '\u206A', '\u206F' },
        };

        // Table D.1 Characters with bidirectional property "R" or "AL" (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] RandALCat =
        {
            new[] { '\u05BE' }, new[] { '\u05C0' }, new[] { '\u05C3' }, new[] { '\u05D0', '\u05EA' },
            new[] { '\u05F0', '\u05F4' }, new[] { '\u061B' }, new[] { '\u061F' }, new[] { '\u0621', '\u063A' },
            new[] { '\u0640', '\u064A' }, new[] { '\u066D', '\u066F' }, new[] { '\u0671', '\u06D5' }, new[] { '\u06DD' },
            new[] { '\u06E5', '\u06E6' }, new[] { '\u06FA', '\u06FE' }, new[] { '\u0700', '\u070D' }, new[] { '\u0710' },
            new[] { '\u0712', '\u072C' }, new[] { '\u0780', '\u07A5' }, new[] { '\u07B1' }, new[] { '\u200F' },
            new[] { '\uFB1D' }, new[] { '\uFB1F', '\uFB28' }, new[] { '\uFB2A', '\uFB36' }, new[] { '\uFB38', '\uFB3C' },
            new[] { '\uFB3E' }, new[] { '\uFB40', '\uFB41' }, new[] { '\uFB43', '\uFB44' }, new[] { '\uFB46', '\uFBB1' },
            new[] { '\uFBD3', '\uFD3D' }, new[] { '\uFD50', '\uFD8F' }, new[] { '\uFD92', '\uFDC7' }, new[] { '\uFDF0', '\uFDFC' },
            new[] { '\uFE70', '\uFE74' }, new[] { '\uFE76', '\uFEFC' },
        };

        // Table D.2 Characters with bidirectional property "L" (RFC 3454); each entry is one code point or an inclusive range.
        internal static readonly char[][] LCat =
        {
            new[] { '\u0041', '\u005A' }, new[] { '\u0061', '\u007A' }, new[] { '\u00AA' }, new[] { '\u00B5' },
            new[] { '\u00BA' }, new[] { '\u00C0', '\u00D6' }, new[] { '\u00D8', '\u00F6' }, new[] { '\u00F8', '\u0220' },
            new[] { '\u0222', '\u0233' }, new[] { '\u0250', '\u02AD' }, new[] { '\u02B0', '\u02B8' }, new[] { '\u02BB', '\u02C1' },
            new[] { '\u02D0', '\u02D1' }, new[] { '\u02E0', '\u02E4' }, new[] { '\u02EE' }, new[] { '\u037A' },
            new[] { '\u0386' }, new[] { '\u0388', '\u038A' }, new[] { '\u038C' }, new[] { '\u038E', '\u03A1' },
            new[] { '\u03A3', '\u03CE' }, new[] { '\u03D0', '\u03F5' }, new[] { '\u0400', '\u0482' }, new[] { '\u048A', '\u04CE' },
            new[] { '\u04D0', '\u04F5' }, new[] { '\u04F8', '\u04F9' }, new[] { '\u0500', '\u050F' }, new[] { '\u0531', '\u0556' },
            new[] { '\u0559', '\u055F' }, new[] { '\u0561', '\u0587' }, new[] { '\u0589' }, new[] { '\u0903' },
            new[] { '\u0905', '\u0939' }, new[] { '\u093D', '\u0940' }, new[] { '\u0949', '\u094C' }, new[] { '\u0950' },
            new[] { '\u0958', '\u0961' }, new[] { '\u0964', '\u0970' }, new[] { '\u0982', '\u0983' }, new[] { '\u0985', '\u098C' },
            new[] { '\u098F', '\u0990' }, new[] { '\u0993', '\u09A8' }, new[] { '\u09AA', '\u09B0' }, new[] { '\u09B2' },
            new[] { '\u09B6', '\u09B9' }, new[] { '\u09BE', '\u09C0' }, new[] { '\u09C7', '\u09C8' }, new[] { '\u09CB', '\u09CC' },
            new[] { '\u09D7' }, new[] { '\u09DC', '\u09DD' }, new[] { '\u09DF', '\u09E1' }, new[] { '\u09E6', '\u09F1' },
            new[] { '\u09F4', '\u09FA' }, new[] { '\u0A05', '\u0A0A' }, new[] { '\u0A0F', '\u0A10' }, new[] { '\u0A13', '\u0A28' },
            new[] { '\u0A2A', '\u0A30' }, new[] { '\u0A32', '\u0A33' }, new[] { '\u0A35', '\u0A36' }, new[] { '\u0A38', '\u0A39' },
            new[] { '\u0A3E', '\u0A40' }, new[] { '\u0A59', '\u0A5C' }, new[] { '\u0A5E' }, new[] { '\u0A66', '\u0A6F' },
            new[] { '\u0A72', '\u0A74' }, new[] { '\u0A83' }, new[] { '\u0A85', '\u0A8B' }, new[] { '\u0A8D' },
            new[] { '\u0A8F', '\u0A91' }, new[] { '\u0A93', '\u0AA8' }, new[] { '\u0AAA', '\u0AB0' }, new[] { '\u0AB2', '\u0AB3' },
            new[] { '\u0AB5', '\u0AB9' }, new[] { '\u0ABD', '\u0AC0' }, new[] { '\u0AC9' }, new[] { '\u0ACB', '\u0ACC' },
            new[] { '\u0AD0' }, new[] { '\u0AE0' }, new[] { '\u0AE6', '\u0AEF' }, new[] { '\u0B02', '\u0B03' },
            new[] { '\u0B05', '\u0B0C' }, new[] { '\u0B0F', '\u0B10' }, new[] { '\u0B13', '\u0B28' }, new[] { '\u0B2A', '\u0B30' },
            new[] { '\u0B32', '\u0B33' }, new[] { '\u0B36', '\u0B39' }, new[] { '\u0B3D', '\u0B3E' }, new[] { '\u0B40' },
            new[] { '\u0B47', '\u0B48' }, new[] { '\u0B4B', '\u0B4C' }, new[] { '\u0B57' }, new[] { '\u0B5C', '\u0B5D' },
            new[] { '\u0B5F', '\u0B61' }, new[] { '\u0B66', '\u0B70' }, new[] { '\u0B83' }, new[] { '\u0B85', '\u0B8A' },
            new[] { '\u0B8E', '\u0B90' }, new[] { '\u0B92', '\u0B95' }, new[] { '\u0B99', '\u0B9A' }, new[] { '\u0B9C' },
            new[] { '\u0B9E', '\u0B9F' }, new[] { '\u0BA3', '\u0BA4' }, new[] { '\u0BA8', '\u0BAA' }, new[] { '\u0BAE', '\u0BB5' },
            new[] { '\u0BB7', '\u0BB9' }, new[] { '\u0BBE', '\u0BBF' }, new[] { '\u0BC1', '\u0BC2' }, new[] { '\u0BC6', '\u0BC8' },
            new[] { '\u0BCA', '\u0BCC' }, new[] { '\u0BD7' }, new[] { '\u0BE7', '\u0BF2' }, new[] { '\u0C01', '\u0C03' },
            new[] { '\u0C05', '\u0C0C' }, new[] { '\u0C0E', '\u0C10' }, new[] { '\u0C12', '\u0C28' }, new[] { '\u0C2A', '\u0C33' },
            new[] { '\u0C35', '\u0C39' }, new[] { '\u0C41', '\u0C44' }, new[] { '\u0C60', '\u0C61' }, new[] { '\u0C66', '\u0C6F' },
            new[] { '\u0C82', '\u0C83' }, new[] { '\u0C85', '\u0C8C' }, new[] { '\u0C8E', '\u0C90' }, new[] { '\u0C92', '\u0CA8' },
            new[] { '\u0CAA', '\u0CB3' }, new[] { '\u0CB5', '\u0CB9' }, new[] { '\u0CBE' }, new[] { '\u0CC0', '\u0CC4' },
            new[] { '\u0CC7', '\u0CC8' }, new[] { '\u0CCA', '\u0CCB' }, new[] { '\u0CD5', '\u0CD6' }, new[] { '\u0CDE' },
            new[] { '\u0CE0', '\u0CE1' }, new[] { '\u0CE6', '\u0CEF' }, new[] { '\u0D02', '\u0D03' }, new[] { '\u0D05', '\u0D0C' },
            new[] { '\u0D0E', '\u0D10' }, new[] { '\u0D12', '\u0D28' }, new[] { '\u0D2A', '\u0D39' }, new[] { '\u0D3E', '\u0D40' },
            new[] { '\u0D46', '\u0D48' }, new[] { '\u0D4A', '\u0D4C' }, new[] { '\u0D57' }, new[] { '\u0D60', '\u0D61' },
            new[] { '\u0D66', '\u0D6F' }, new[] { '\u0D82', '\u0D83' }, new[] { '\u0D85', '\u0D96' }, new[] { '\u0D9A', '\u0DB1' },
            new[] { '\u0DB3', '\u0DBB' }, new[] { '\u0DBD' }, new[] { '\u0DC0', '\u0DC6' }, new[] { '\u0DCF', '\u0DD1' },
            new[] { '\u0DD8', '\u0DDF' }, new[] { '\u0DF2', '\u0DF4' }, new[] { '\u0E01', '\u0E30' }, new[] { '\u0E32', '\u0E33' },
            new[] { '\u0E40', '\u0E46' }, new[] { '\u0E4F', '\u0E5B' }, new[] { '\u0E81', '\u0E82' }, new[] { '\u0E84' },
            new[] { '\u0E87', '\u0E88' }, new[] { '\u0E8A' }, new[] { '\u0E8D' }, new[] { '\u0E94', '\u0E97' },
            new[] { '\u0E99', '\u0E9F' }, new[] { '\u0EA1', '\u0EA3' }, new[] { '\u0EA5' }, new[] { '\u0EA7' },
            new[] { '\u0EAA', '\u0EAB' }, new[] { '\u0EAD', '\u0EB0' }, new[] { '\u0EB2', '\u0EB3' }, new[] { '\u0EBD' },
            new[] { '\u0EC0', '\u0EC4' }, new[] { '\u0EC6' }, new[] { '\u0ED0', '\u0ED9' }, new[] { '\u0EDC', '\u0EDD' },
            new[] { '\u0F00', '\u0F17' }, new[] { '\u0F1A', '\u0F34' }, new[] { '\u0F36' }, new[] { '\u0F38' },
            new[] { '\u0F3E', '\u0F47' }, new[] { '\u0F49', '\u0F6A' }, new[] { '\u0F7F' }, new[] { '\u0F85' },
            new[] { '\u0F88', '\u0F8B' }, new[] { '\u0FBE', '\u0FC5' }, new[] { '\u0FC7', '\u0FCC' }, new[] { '\u0FCF' },
            new[] { '\u1000', '\u1021' }, new[] { '\u1023', '\u1027' }, new[] { '\u1029', '\u102A' }, new[] { '\u102C' },
            new[] { '\u1031' }, new[] { '\u1038' }, new[] { '\u1040', '\u1057' }, new[] { '\u10A0', '\u10C5' },
            new[] { '\u10D0', '\u10F8' }, new[] { '\u10FB' }, new[] { '\u1100', '\u1159' }, new[] { '\u115F', '\u11A2' },
            new[] { '\u11A8', '\u11F9' }, new[] { '\u1200', '\u1206' }, new[] { '\u1208', '\u1246' }, new[] { '\u1248' },
            new[] { '\u124A', '\u124D' }, new[] { '\u1250', '\u1256' }, new[] { '\u1258' }, new[] { '\u125A', '\u125D' },
            new[] { '\u1260', '\u1286' }, new[] { '\u1288' }, new[] { '\u128A', '\u128D' }, new[] { '\u1290', '\u12AE' },
            new[] { '\u12B0' }, new[] { '\u12B2', '\u12B5' }, new[] { '\u12B8', '\u12BE' }, new[] { '\u12C0' },
            new[] { '\u12C2', '\u12C5' }, new[] { '\u12C8', '\u12CE' }, new[] { '\u12D0', '\u12D6' }, new[] { '\u12D8', '\u12EE' },
            new[] { '\u12F0', '\u130E' }, new[] { '\u1310' }, new[] { '\u1312', '\u1315' }, new[] { '\u1318', '\u131E' },
            new[] { '\u1320', '\u1346' }, new[] { '\u1348', '\u135A' }, new[] { '\u1361', '\u137C' }, new[] { '\u13A0', '\u13F4' },
            new[] { '\u1401', '\u1676' }, new[] { '\u1681', '\u169A' }, new[] { '\u16A0', '\u16F0' }, new[] { '\u1700', '\u170C' },
            new[] { '\u170E', '\u1711' }, new[] { '\u1720', '\u1731' }, new[] { '\u1735', '\u1736' }, new[] { '\u1740', '\u1751' },
            new[] { '\u1760', '\u176C' }, new[] { '\u176E', '\u1770' }, new[] { '\u1780', '\u17B6' }, new[] { '\u17BE', '\u17C5' },
            new[] { '\u17C7', '\u17C8' }, new[] { '\u17D4', '\u17DA' }, new[] { '\u17DC' }, new[] { '\u17E0', '\u17E9' },
            new[] { '\u1810', '\u1819' }, new[] { '\u1820', '\u1877' }, new[] { '\u1880', '\u18A8' }, new[] { '\u1E00', '\u1E9B' },
            new[] { '\u1EA0', '\u1EF9' }, new[] { '\u1F00', '\u1F15' }, new[] { '\u1F18', '\u1F1D' }, new[] { '\u1F20', '\u1F45' },
            new[] { '\u1F48', '\u1F4D' }, new[] { '\u1F50', '\u1F57' }, new[] { '\u1F59' }, new[] { '\u1F5B' },
            new[] { '\u1F5D' }, new[] { '\u1F5F', '\u1F7D' }, new[] { '\u1F80', '\u1FB4' }, new[] { '\u1FB6', '\u1FBC' },
            new[] { '\u1FBE' }, new[] { '\u1FC2', '\u1FC4' }, new[] { '\u1FC6', '\u1FCC' }, new[] { '\u1FD0', '\u1FD3' },
            new[] { '\u1FD6', '\u1FDB' }, new[] { '\u1FE0', '\u1FEC' }, new[] { '\u1FF2', '\u1FF4' }, new[] { '\u1FF6', '\u1FFC' },
            new[] { '\u200E' }, new[] { '\u2071' }, new[] { '\u207F' }, new[] { '\u2102' },
            new[] { '\u2107' }, new[] { '\u210A', '\u2113' }, new[] { '\u2115' }, new[] { '\u2119', '\u211D' },
            new[] { '\u2124' }, new[] { '\u2126' }, new[] { '\u2128' }, new[] { '\u212A', '\u212D' },
            new[] { '\u212F', '\u2131' }, new[] { '\u2133', '\u2139' }, new[] { '\u213D', '\u213F' }, new[] { '\u2145', '\u2149' },
            new[] { '\u2160', '\u2183' }, new[] { '\u2336', '\u237A' }, new[] { '\u2395' }, new[] { '\u249C', '\u24E9' },
            new[] { '\u3005', '\u3007' }, new[] { '\u3021', '\u3029' }, new[] { '\u3031', '\u3035' }, new[] { '\u3038', '\u303C' },
            new[] { '\u3041', '\u3096' }, new[] { '\u309D', '\u309F' }, new[] { '\u30A1', '\u30FA' }, new[] { '\u30FC', '\u30FF' },
            new[] { '\u3105', '\u312C' }, new[] { '\u3131', '\u318E' }, new[] { '\u3190', '\u31B7' }, new[] { '\u31F0', '\u321C' },
            new[] { '\u3220', '\u3243' }, new[] { '\u3260', '\u327B' }, new[] { '\u327F', '\u32B0' }, new[] { '\u32C0', '\u32CB' },
            new[] { '\u32D0', '\u32FE' }, new[] { '\u3300', '\u3376' }, new[] { '\u337B', '\u33DD' }, new[] { '\u33E0', '\u33FE' },
            new[] { '\u3400', '\u4DB5' }, new[] { '\u4E00', '\u9FA5' }, new[] { '\uA000', '\uA48C' }, new[] { '\uAC00', '\uD7A3' },
            new[] { '\uE000', '\uFA2D' }, new[] { '\uFA30', '\uFA6A' }, new[] { '\uFB00', '\uFB06' }, new[] { '\uFB13', '\uFB17' },
            new[] { '\uFF21', '\uFF3A' }, new[] { '\uFF41', '\uFF5A' }, new[] { '\uFF66', '\uFFBE' }, new[] { '\uFFC2', '\uFFC7' },
            new[] { '\uFFCA', '\uFFCF' }, new[] { '\uFFD2', '\uFFD7' }, new[] { '\uFFDA', '\uFFDC' },
        };
    }
}
