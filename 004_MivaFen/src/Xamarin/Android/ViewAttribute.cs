/*
 * Reads a bit mask from the stream's UncheckActivator as a StubHelper. For each run of entries
 * bounded by RegisterConfig, it sets RegisterWindow to 18 on the first entry whose CloseSelection
 * is true.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class ViewAttribute : ComponentSettings
	{
		public ViewAttribute()
		{
			
		}

		public bool JoinImage(ResourceStream versionCache, OtfFont currentHandler, SolutionTree activeTimer)
		{
			StubHelper registerRequest = (StubHelper)versionCache.UncheckActivator;

			int componentKey = registerRequest.versionCache;

			// A zero mask can match no entry, so nothing is scanned.
			if(componentKey == 0)
			{
				return false;
			}

			EditorDictionary[] registerRequestArray = activeTimer.ReducePackage;
			int optionsCount = activeTimer.DisposeActivity;
			int configInfo = 0;

            int instanceHolder;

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
				// A run's scan stops early at the first entry whose CloneDomain shares no bit with
				// the mask.
				for(int i = configInfo; i < instanceHolder && (registerRequestArray[i].CloneDomain & componentKey) != 0; ++i)
				{
					if (registerRequestArray[i].CloseSelection())
					{
						registerRequestArray[i].RegisterWindow = 18;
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
