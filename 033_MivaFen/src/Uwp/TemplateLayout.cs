namespace MivaFen.Uwp {
    /// <summary>
    /// Inclusive start and end code points of the CJK ideograph blocks, paired as low then high per
    /// block, used to recognise Chinese, Japanese and Korean characters.
    /// </summary>
    internal class TemplateLayout
    {
        //
        // 摘要:
        //     CJK Unified Ideographs (19968 – 40959)
        internal const int parentLine = 19968;
        //
        // 摘要:
        //     CJK Unified Ideographs (19968 – 40959)
        internal const int childLock = 40959;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension A (13312 – 19903)
        internal const int currentUrl = 13312;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension A (13312 – 19903)
        internal const int filterSet = 19903;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension B (131072 – 173791)
        internal const int nextName = 131072;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension B (131072 – 173791)
        internal const int nextReason = 173791;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension C (173824 – 177977)
        internal const int optionsCache = 173824;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension C (173824 – 177977)
        internal const int managerCollection = 177977;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension D (177984 – 178205)
        internal const int lineID = 177984;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension D (177984 – 178205)
        internal const int captionLength = 178205;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension E (178208 – 183969)
        internal const int reasonPosition = 178208;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension E (178208 – 183969)
        internal const int filterHeader = 183969;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension F (183984 – 191456)
        internal const int optionsCollection = 183984;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension F (183984 – 191456)
        internal const int colorEnabled = 191456;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension G (191472 – 192093)
        internal const int logCollection = 191472;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension G (191472 – 192093)
        internal const int optionsInstance = 192093;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension H (196608 – 201546)
        internal const int generatorToken = 196608;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension H (196608 – 201546)
        internal const int currentNode = 201546;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension I (201552 – 205743)
        internal const int syncObjectDisposed = 201552;
        //
        // 摘要:
        //     CJK Unified Ideographs Extension I (201552 – 205743)
        internal const int generatorCollection = 205743;
    }
}
