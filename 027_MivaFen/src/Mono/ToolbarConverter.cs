namespace MivaFen.Mono
{
    class ToolbarConverter
    {
        #region 汎用

        /// <summary>
        /// CJK統合漢字開始（U+4E00）
        /// </summary>
        internal const int generatorToken = 0x4E00; // 19968

        /// <summary>
        /// CJK統合漢字終了（U+9FFF）
        /// </summary>
        internal const int userDataSet = 0x9FFF; // 40959

        /// <summary>
        /// CJK統合漢字拡張A開始（U+3400）
        /// </summary>
        internal const int activeKeywords = 0x3400; // 13312

        /// <summary>
        /// CJK統合漢字拡張A終了（U+4DBF）
        /// </summary>
        internal const int reasonList = 0x4DBF; // 19903

        /// <summary>
        /// CJK統合漢字拡張B開始（U+20000）
        /// </summary>
        internal const int categoryPosition = 0x20000; // 131072

        /// <summary>
        /// CJK統合漢字拡張B終了（U+2A6DF）
        /// </summary>
        internal const int reasonCache = 0x2A6DF; // 173791

        /// <summary>
        /// CJK統合漢字拡張C開始（U+2A700）
        /// </summary>
        internal const int uriHeader = 0x2A700; // 173824
        
        /// <summary>
        /// CJK統合漢字拡張C終了（U+2B739）
        /// </summary>
        internal const int idID = 0x2B739; // 177977
        
        /// <summary>
        /// CJK統合漢字拡張D開始（U+2B740）
        /// </summary>
        internal const int childVersion = 0x2B740; // 177984

        /// <summary>
        /// CJK統合漢字拡張D終了（U+2B81D）
        /// </summary>
        internal const int messageToken = 0x2B81D; // 178205

        /// <summary>
        /// CJK統合漢字拡張E開始（U+2B820）
        /// </summary>
        internal const int childQuery = 0x2B820; // 178208
        
        /// <summary>
        /// CJK統合漢字拡張E終了（U+2CEA1）
        /// </summary>
        internal const int parentQuery = 0x2CEA1; // 183969
        
        /// <summary>
        /// CJK統合漢字拡張F開始（U+2CEB0）
        /// </summary>
        internal const int lastVersion = 0x2CEB0; // 183984

        /// <summary>
        /// CJK統合漢字拡張F終了（U+2EBE0）
        /// </summary>
        internal const int versionCollection = 0x2EBE0; // 191456

        /// <summary>
        /// CJK統合漢字拡張I開始（U+2EBF0）
        /// </summary>
        internal const int parentWindow = 0x2EBF0; // 191472
        
        /// <summary>
        /// CJK統合漢字拡張I終了（U+2EE5D）
        /// </summary>
        internal const int firstTimer = 0x2EE5D; // 192093
        
        /// <summary>
        /// CJK統合漢字拡張G開始（U+30000）
        /// </summary>
        internal const int lockID = 0x30000; // 196608

        /// <summary>
        /// CJK統合漢字拡張G終了（U+3134A）
        /// </summary>
        internal const int parentUrl = 0x3134A; // 201546
                
        /// <summary>
        /// CJK統合漢字拡張H開始（U+31350）
        /// </summary>
        internal const int rootUrl = 0x31350; // 201552

        /// <summary>
        /// CJK統合漢字拡張H終了（U+323AF）
        /// </summary>
        internal const int versionToken = 0x323AF; // 205743

        #endregion
    }
}
