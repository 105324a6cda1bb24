/*
 * Names integer codes: the first nine count up from 0 to 8, and the last is set to -2.
 */
namespace MivaFen.Win
{
    enum StubResolver
    {
		captionLength,
		previousUrl,
		childCancel,
		wrapperDisposed,
		childCategory,
		filterLength,
		managerCache,
		userDataCache,
		activePropStore,
        currentOptions = -2,
    }
}
