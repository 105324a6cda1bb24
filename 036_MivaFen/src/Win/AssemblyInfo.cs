namespace MivaFen.Win
{
	internal class AssemblyInfo
	{
		private StubConverter previousMessage;

		private string wrapperInitialized;

		private string fontCollection;

		private string handlerDisposed;

		internal AssemblyInfo(StubConverter previousMessage, string wrapperInitialized, string fontCollection, string handlerDisposed)
		{
			this.previousMessage = previousMessage;
			this.wrapperInitialized = wrapperInitialized;
			this.fontCollection = fontCollection;
			this.handlerDisposed = handlerDisposed;
		}

		internal StubConverter FormatReference
		{
			get
			{
				return previousMessage;
			}
			set
			{
				previousMessage = value;
			}
		}

		internal string UnregisterPartition
		{
			get
			{
				return wrapperInitialized;
			}
			set
			{
				wrapperInitialized = value;
			}
		}

		internal string RebuildXmlFile
		{
			get
			{
				return fontCollection;
			}
			set
			{
				fontCollection = value;
			}
		}

		internal string RemoveContext
		{
			get
			{
				return handlerDisposed;
			}
			set
			{
				handlerDisposed = value;
			}
		}
	}
}
