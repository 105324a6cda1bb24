/*
 * Subclass of CommandEventArgs that sets inherited flags on construction and overrides two hooks.
 * PrintAssembly first defers to ProjectCollection.CheckTextFile and, only when that finds nothing
 * and DetachXmlFile is off, maps a fixed set of code pairs to a combined code. CopyServer finds
 * the first three-entry run in a range whose ExitDrive values fit a fixed pattern and swaps the
 * run's last two entries.
 */
namespace MivaFen.Xamarin.iOS
{
	class BitmapDesigner : CommandEventArgs
	{
		/// <summary>
		/// Lookup for the 1468 case of PrintAssembly, indexed by urlDisposed - 1488 for 1488
		/// through 1514 (27 entries); a zero entry means that pair has no result.
		/// </summary>
		static int[] syncObjectInitialized = new int[]
		{
			64304,
			64305,
			64306,
			64307,
			64308,
			64309,
			64310,
			0,
			64312,
			64313,
			64314,
			64315,
			64316,
			0,
			64318,
			0,
			64320,
			64321,
			0,
			64323,
			64324,
			0,
			64326,
			64327,
			64328,
			64329,
			64330
		};

		/// <summary>
		/// All flags set here are false except variableAvailable and addressCount; the two int
		/// values are copied from FunctionAttribute and FunctionScope.
		/// </summary>
		internal BitmapDesigner()
		{
			valuesLength = false;
			nextData = false;
			variable = false;
			handlerInstance = false;
			namesSet = false;
			lastUrl = false;
			variableAvailable = true;
			filterHandle = false;
			addressCount = true;
			keywordsMap = FunctionAttribute.valuesLength;
			urlDisposed = FunctionScope.keywordsMap;
		}

		internal override bool PrintAssembly(MenuLayout activeValues, int urlDisposed, int keywordsMap, out int versionSet)
		{
			var num = ProjectCollection.CheckTextFile(activeValues, urlDisposed, keywordsMap, out versionSet);
			if (!num && !activeValues.OpenPlugin.DetachXmlFile) {
				// keywordsMap selects the case and urlDisposed must then match exactly; a pair
				// with no match leaves num false and versionSet as the base call set it.
				switch (keywordsMap) {
					case 1460:
						if (urlDisposed == 1497) {
							versionSet = 64285;
							num = true;
						}

						break;
					case 1463:
						if (urlDisposed == 1522) {
							versionSet = 64287;
							num = true;
						} else if (urlDisposed == 1488) {
							versionSet = 64302;
							num = true;
						}

						break;
					case 1464:
						if (urlDisposed == 1488) {
							versionSet = 64303;
							num = true;
						}

						break;
					case 1465:
						if (urlDisposed == 1493) {
							versionSet = 64331;
							num = true;
						}

						break;
					case 1468:
						if (urlDisposed >= 1488 && urlDisposed <= 1514) {
							// For example, urlDisposed 1489 reads index 1 and yields 64305, while
							// 1495 reads index 7, gets 0 and returns false.
							versionSet = syncObjectInitialized[urlDisposed - 1488];
							num = versionSet != 0;
						} else if (urlDisposed == 64298) {
							versionSet = 64300;
							num = true;
						} else if (urlDisposed == 64299) {
							versionSet = 64301;
							num = true;
						}

						break;
					case 1471:
						switch (urlDisposed) {
							case 1489:
								versionSet = 64332;
								num = true;
								break;
							case 1499:
								versionSet = 64333;
								num = true;
								break;
							case 1508:
								versionSet = 64334;
								num = true;
								break;
						}

						break;
					case 1473:
						if (urlDisposed == 1513) {
							versionSet = 64298;
							num = true;
						} else if (urlDisposed == 64329) {
							versionSet = 64300;
							num = true;
						}

						break;
					case 1474:
						if (urlDisposed == 1513) {
							versionSet = 64299;
							num = true;
						} else if (urlDisposed == 64329) {
							versionSet = 64301;
							num = true;
						}

						break;
				}
			}

			return num;
		}

		internal override void CopyServer(SolutionResolver activeValues, DriveResolver urlDisposed, int keywordsMap, int versionSet)
		{
			var registerImage = urlDisposed.RegisterImage;
			// Starting at keywordsMap + 2 keeps i - 2 inside the range, so a range under three
			// entries is never scanned; FormatPage gets the two slots before they are swapped, and
			// only the first match is handled.
			for (var i = keywordsMap + 2; i < versionSet; i++) {
				var exitDrive = registerImage[i - 2].ExitDrive();
				var exitDrive2 = registerImage[i - 1].ExitDrive();
				var exitDrive3 = registerImage[i].ExitDrive();
				if (exitDrive == 20 || exitDrive == 21) {
					if (exitDrive2 == 22 || exitDrive2 == 23) {
						if (exitDrive3 == 25 || exitDrive3 == 220) {
							urlDisposed.FormatPage(i - 1, i + 1);
							var toolbarOriginalSize = registerImage[i];
							registerImage[i] = registerImage[i - 1];
							registerImage[i - 1] = toolbarOriginalSize;
							return;
						}
					}
				}
			}
		}
	}
}
