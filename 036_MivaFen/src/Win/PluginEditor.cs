namespace MivaFen.Win
{
  /// <summary>Описывает теги PNG изображения.</summary>
  internal class PluginEditor
  {
    /// <summary>Тег IHDR.</summary>
    internal const int previousMessage = 1229472850;
    /// <summary>Тег PLTE.</summary>
    internal const int wrapperInitialized = 1347179589;
    /// <summary>Тег IDAT.</summary>
    internal const int fontCollection = 1229209940;
    /// <summary>Тег IEND.</summary>
    internal const int handlerDisposed = 1229278788;
    /// <summary>Тег tRNS.</summary>
    internal const int windowCollection = 1951551059;
  }
}
