/*
 * Splits the tree's entries into consecutive runs, where RegisterConfig(start) gives the end of
 * the run beginning at start. In each run it sets RegisterWindow to 22 on the first entry whose
 * CloseSelection returns true, and it returns false.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class CommandHelper : ComponentSettings
	{
		public CommandHelper()
		{
			
		}

		public bool JoinImage(ResourceStream versionCache, OtfFont currentHandler, SolutionTree activeTimer)
		{
			EditorDictionary[] registerRequest = activeTimer.ReducePackage;
			int optionsCount = activeTimer.DisposeActivity;
			int configInfo = 0;

            int instanceHolder;
            // An empty tree avoids calling RegisterConfig at all.
            if (optionsCount == 0)
            {
                instanceHolder = 0;
            }
            else
            {
                instanceHolder = activeTimer.RegisterConfig(0);
            }

			while(configInfo < optionsCount)
			{
				for(int i = configInfo; i < instanceHolder; ++i)
				{
					if(registerRequest[i].CloseSelection())
					{
						registerRequest[i].RegisterWindow = 22;
						break;
					}
				}

				configInfo = instanceHolder;

				instanceHolder = activeTimer.RegisterConfig(configInfo);
			}

            return false;
		}
	}
}
