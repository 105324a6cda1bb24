#if WinMono


namespace MivaFen.Render.Mono
{
	class AssistantLoader 
	{
		public AssistantLoader()
		{
		}

		internal virtual int ShowEmulator(ref double v, ref double info) 
        {
			return 0;
		}

		internal virtual void DeployToolbox(int check) 
        {
		}
	}
}
#endif
