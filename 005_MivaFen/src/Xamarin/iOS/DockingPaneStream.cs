/*
 * Parses a line-based text metrics description into an AssistantEventArgs, reading three
 * consecutive sections from one reader so each loop resumes where the previous one stopped. The
 * first line must begin with a fixed marker. Keyword lines then set named properties until a
 * terminating keyword. Per-code lines follow, filling the CleanAssistant table, from which the min
 * code, max code, largest value and code-32 value are derived. Lines are then skipped until an end
 * marker, and a missing first line, marker or section end throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	class DockingPaneStream
	{
		public DockingPaneStream()
		{
		}
		
		internal static AssistantEventArgs PrintTeltanex(Stream sessionCount)
		{
		    // Decodes as UTF-8, and all three sections below share this reader, so their order in
		    // the text is fixed.
		    var activePath = new StreamReader(sessionCount, Encoding.UTF8);
		    var parentQuery = activePath.ReadLine();
		    if (parentQuery == null)
		    {
		        throw new Exception(PaneToken.SplitClient(69040));
		    }
			
		    if (!parentQuery.StartsWith(PaneToken.SplitClient(69089)))
		    {
		        throw new Exception(PaneToken.SplitClient(69122));
		    }
			
		    var optionsCollection = new AssistantEventArgs();
		    var parentFilter = false;
		    while (true)
		    {
		        parentQuery = activePath.ReadLine();
		        if (parentQuery == null)
		        {
		            break;
		        }
				
		        var logToken = parentQuery.Split(new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		        // Lines with fewer than two tokens are skipped, so every keyword, including the
		        // one ending this section, takes effect only when at least one more token follows
		        // it.
		        if (logToken.Length <= 1)
		        {
		            continue;
		        }
				
		        var urlSet = logToken[0];
		        if (urlSet == PaneToken.SplitClient(69286))
		        {
		            optionsCollection.ShowBitmap = logToken[1];
		        }
		        else if (urlSet == PaneToken.SplitClient(69303))
		        {
		            optionsCollection.OpenView = logToken[1];
		        }
		        else if (urlSet == PaneToken.SplitClient(69320))
		        {
		            optionsCollection.ViewDrive = logToken[1];
		        }
		        else if (urlSet == PaneToken.SplitClient(69341))
		        {
		            optionsCollection.EditDevice = logToken[1];
		        }
		        else if (urlSet == PaneToken.SplitClient(69354))
		        {
		            // This keyword needs four numeric tokens after it; fewer raises an index error
		            // and a non-number raises a format error.
		            optionsCollection.ExtractDockingPane = new[]
		            {
		                double.Parse(logToken[1], CultureInfo.InvariantCulture),
		                double.Parse(logToken[2], CultureInfo.InvariantCulture),
		                double.Parse(logToken[3], CultureInfo.InvariantCulture),
		                double.Parse(logToken[4], CultureInfo.InvariantCulture)
		            };
		        }
		        else if (urlSet == PaneToken.SplitClient(69371))
		        {
		            optionsCollection.EditGroup = logToken[1];
		        }
		        else if (urlSet == PaneToken.SplitClient(69400))
		        {
		            optionsCollection.DisableTreeNode = logToken[1];
		        }
		        else if (urlSet == PaneToken.SplitClient(69425))
		        {
		            // Numbers parse with the invariant culture, so a decimal point is expected
		            // whatever the device locale, e.g. 0.5 rather than 0,5.
		            optionsCollection.CopyToolbox = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69444))
		        {
		            optionsCollection.CheckFunction = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69459))
		        {
		            optionsCollection.UpdateAction = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69476))
		        {
		            optionsCollection.EditDockingPane = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69495))
		        {
		            optionsCollection.OrderToolbox = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69506))
		        {
		            optionsCollection.DisconnectDialog = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69517))
		        {
		            optionsCollection.ExitEditor = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69552))
		        {
		            optionsCollection.NavigateToolbar = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69589))
		        {
		            optionsCollection.BuildSymbol = double.Parse(logToken[1], CultureInfo.InvariantCulture);
		        }
		        else if (urlSet == PaneToken.SplitClient(69612))
		        {
		            optionsCollection.RebuildSelection = string.Equals(logToken[1], PaneToken.SplitClient(69670));
		        }
		        else if (urlSet == PaneToken.SplitClient(69637))
		        {
		            parentFilter = true;
		        }
				
		        // Stops as soon as the terminating keyword is seen, so the next loop starts on the
		        // line after it.
		        if (parentFilter)
		        {
		            break;
		        }
		    }
			
		    if (!parentFilter)
		    {
		        throw new Exception(PaneToken.SplitClient(69679));
		    }
			
		    var urlInstance = false;
		    var activeQuery = 0d;
		    var lastNames = 0d;
		    // The min code starts at 999, and the max code and max value start at 0, so a section
		    // with no entries yields HideClient 999 and CleanConfig 0.
		    var idPosition = 999;
		    var outputList = 0;
		    while (true)
		    {
		        parentQuery = activePath.ReadLine();
		        if (parentQuery == null)
		        {
		            break;
		        }
				
		        if (parentQuery.StartsWith(PaneToken.SplitClient(69788)))
		        {
		            urlInstance = true;
		            break;
		        }
				
		        // Spaces and semicolons both separate tokens, so a line like A 65 ; B 500 splits
		        // into A, 65, B, 500.
		        var wrapper = parentQuery.Split(new [] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
		        var nextPropStore = (int)0;
		        var colorToken = false;
		        for (var previousGenerator = 0; previousGenerator < wrapper.Length; previousGenerator++)
		        {
		            colorToken = false;
		            var urlSet = wrapper[previousGenerator];
		            // The token after the code keyword selects the slot, and the value keyword
		            // stores its next token there and ends the scan. The code must therefore come
		            // before the value, and later tokens are ignored.
		            if (string.Equals(urlSet, PaneToken.SplitClient(29996)))
		            {
		                // A keyword as the last token pushes the lookahead index past the end and
		                // throws.
		                nextPropStore = int.Parse(wrapper[previousGenerator + 1]);
		            }
		            else if (string.Equals(urlSet, PaneToken.SplitClient(69817)))
		            {
		                optionsCollection.CleanAssistant[nextPropStore] = double.Parse(wrapper[previousGenerator + 1], CultureInfo.InvariantCulture);
		                colorToken = true;
		            }
					
		            if (colorToken)
		            {
		                break;
		            }
		        }
				
		        // Stats are taken from the slot after storing. For example, entries for codes 32,
		        // 65 and 200 with values 250, 600 and 400 give min 32, max 200, max value 600 and
		        // a code-32 value of 250.
		        if (nextPropStore != -1)
		        {
		            if (nextPropStore == 32)
		            {
		                activeQuery = optionsCollection.CleanAssistant[nextPropStore];
		            }
					
		            if (nextPropStore < idPosition)
		            {
		                idPosition = nextPropStore;
		            }
					
		            if (nextPropStore > outputList)
		            {
		                outputList = nextPropStore;
		            }
					
		            if (optionsCollection.CleanAssistant[nextPropStore] > lastNames)
		            {
		                lastNames = optionsCollection.CleanAssistant[nextPropStore];
		            }
		        }
				
		        nextPropStore = -1;
		    }
			
		    // Derived values are stored before the section-end check, but a missing section end
		    // still throws, so the object is not returned.
		    optionsCollection.JoinDirectory = activeQuery;
		    optionsCollection.HideClient = idPosition;
		    optionsCollection.CleanConfig = outputList;
		    optionsCollection.ChangeTemplate = lastNames;
		    if (!urlInstance)
		    {
		        throw new Exception(PaneToken.SplitClient(69822));
		    }
			
		    var endFound = false;
		    while (true)
		    {
		        parentQuery = activePath.ReadLine();
		        if (parentQuery == null)
		        {
		            break;
		        }
				
		        // Any lines between the code section and this end marker are ignored.
		        if (parentQuery.StartsWith(PaneToken.SplitClient(69927)))
		        {
		            endFound = true;
		            break;
		        }
		    }
			
		    if (!endFound)
		    {
		        throw new Exception(PaneToken.SplitClient(69956));
		    }
			
		    return optionsCollection;
		}
	}
}
