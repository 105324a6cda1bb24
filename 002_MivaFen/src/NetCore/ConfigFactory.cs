namespace MivaFen.NetCore {
    /// <summary>
    /// Values 1 to 8 run consecutively and the last two jump far. default 0 matches no member.
    /// </summary>
    internal enum ConfigFactory {
        syncObjectToken = 1,
        optionsList = 2,
        lockToken = 3,
        timerSet = 4,
        wrapperToken = 5,
        windowToken = 6,
        sessionCollection = 7,
        nodeToken = 8,
        previousColor = 32946,
        valuesInstance = 32773,
    }
}
