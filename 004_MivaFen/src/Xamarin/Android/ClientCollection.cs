/*
 * Matches a request against candidate entries kept in a ServerTable and, for IncreaseControl,
 * applies the first entry that fits. Both public checks map a key through
 * IncreaseEditor.OrderConfig to a row of SplitDeployment and try each ComponentProvider in that
 * row in order, stopping at the first success. ViewQueue only compares a provider's QuoteFile with
 * the request's ConnectStub. IncreaseControl runs ProjectDictionary.SelectForm, and on a match
 * DeleteMenu rewrites entries of the Bookmark reached through MenuItemCollection.SelectForm.
 */
using System;
using System.Linq;

namespace MivaFen.Xamarin.Android
{
    internal class ClientCollection : FormEventArgs
    {
        private ServerTable currentMessage;

        internal ClientCollection(ServerTable currentWindow)
        {
          currentMessage = currentWindow;
        }

        public override bool ViewQueue(DatabaseSerializer currentWindow)
        {
            // A result of -1 is treated as no row and ends the check with false before
            // SplitDeployment is indexed.
            int managerLength = currentMessage.IncreaseEditor.OrderConfig(currentWindow.ConnectStub[currentWindow.ToggleView]);
            if (managerLength == -1)
            {
                return false;
            }

            ComponentProvider[] providers = currentMessage.SplitDeployment[managerLength];
            for (int caption = 0; caption < providers.Length; caption++)
            {
                if (SearchFile(currentWindow, providers[caption]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A provider matches only when CloneLine is one more than its QuoteFile length and
        /// ConnectStub[1..CloneLine-1] equals QuoteFile element by element; slot 0 is not compared.
        /// For QuoteFile {5, 9}, CloneLine must be 3, with ConnectStub[1] = 5 and ConnectStub[2] =
        /// 9.
        /// </summary>
        private bool SearchFile(DatabaseSerializer currentWindow, ComponentProvider managerLength)
        {
            if (currentWindow.CloneLine != managerLength.QuoteFile.Length + 1)
            {
                return false;
            }

            int currentMessage = 1;
            while (currentMessage < currentWindow.CloneLine)
            {
                if (currentWindow.ConnectStub[currentMessage] != managerLength.QuoteFile[currentMessage - 1])
                {
                    return false;
                }

                currentMessage++;
            }

            return true;
        }

        public override bool IncreaseControl(MenuItemCollection currentWindow)
        {
            ViewStream vector = currentWindow.SelectForm.AllocateVector();
            int managerLength = currentMessage.IncreaseEditor.OrderConfig(vector.TestDisk);
            ComponentProvider[] caption = currentMessage.SplitDeployment[managerLength];
            for (int colorSet = 0; colorSet < caption.Length; colorSet++)
            {
                if (ChangeDomain(currentWindow, caption[colorSet]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An empty QuoteFile applies JoinConfig through UpdatePackage at once and succeeds.
        /// Otherwise SelectForm sets caption, fills colorSet with matched positions and sets
        /// currentMessage[0]. On failure CheckBuilder gets the current BatchBuildDockingPane and
        /// caption, and false is returned. On success DeleteMenu gets those outputs, and its result
        /// is ignored.
        /// </summary>
        private bool ChangeDomain(MenuItemCollection currentWindow, ComponentProvider managerLength)
        {
            if (managerLength.QuoteFile.Length == 0)
            {
                currentWindow.UpdatePackage(managerLength.JoinConfig);
                return true;
            }

            int[] currentMessage = new int[1];

            int caption = default(int);
            int[] colorSet = new int[64];

            if (!ProjectDictionary.SelectForm(currentWindow, managerLength.QuoteFile.Length, managerLength.QuoteFile, 0, new ProjectDictionary.DomainToken(), null, ref caption, colorSet, currentMessage))
            {
                currentWindow.SelectForm.CheckBuilder(currentWindow.SelectForm.BatchBuildDockingPane, caption);
                return false;
            }

            bool generatorCount = DeleteMenu(currentWindow, managerLength.QuoteFile.Length, colorSet, caption, managerLength.JoinConfig, currentMessage[0]);
            return true;
        }

        /// <summary>
        /// currentMessage holds the positions found by SelectForm, read at indices 0 through
        /// managerLength. The method steps the bookmark through each of these positions, applies
        /// colorSet through ToggleTreeNode, may extend the rewrite past the last position, and
        /// always returns true.
        /// </summary>
        private bool DeleteMenu(MenuItemCollection currentWindow, int managerLength, int[] currentMessage, int caption, int colorSet, int generatorCount)
        {
            Bookmark keywords = currentWindow.SelectForm;
            keywords.EditDomain(keywords.BatchBuildDockingPane, caption);

            bool idCollection = keywords.SearchFile[currentMessage[0]].SplitComponent();
            bool versionCount = keywords.SearchFile[currentMessage[0]].UnregisterImage();
            for (int rootSyncObject = 0; rootSyncObject < managerLength; rootSyncObject++)
            {
                if (!keywords.SearchFile[currentMessage[rootSyncObject + 1]].UnregisterImage())
                {
                    idCollection = false;
                    versionCount = false;
                    break;
                }
            }

            // activeValues is false only when every later entry passed UnregisterImage and the
            // first entry passed SplitComponent or UnregisterImage.
            bool activeValues = !idCollection && !versionCount;

            ViewStream currentWindow1 = keywords.AllocateVector();

            // When active, urlInstance keeps the low three bits of SaveGroup(); otherwise it and
            // categoryCollection are 0.
            int categoryCollection = activeValues ? 4 : 0;
            int urlInstance = activeValues ? keywords.SaveGroup() & 7 : 0;

            int generatorMap = currentWindow1.PrintServer();
            int test = currentWindow1.ProcessAssistant();
            // managerHolding sums the ProcessAssistant values of the vectors visited, starting
            // with the current one; test holds the latest of them.
            int managerHolding = test;

            if (activeValues)
            {
                currentWindow1.UnregisterDatabase(urlInstance, generatorCount);
                if (currentWindow1.CleanTeltanex() == 12)
                {
                    currentWindow1.ExitBookmark(7);
                }
            }

            currentWindow.ToggleTreeNode(colorSet, categoryCollection);

            for (int currenlineHolding = 0; currenlineHolding < managerLength; currenlineHolding++)
            {
                currentWindow1 = keywords.AllocateVector();

                // Steps with UnregisterDatabase, fetching the vector again after each step, until
                // BatchBuildDockingPane reaches the next recorded position.
                while (keywords.BatchBuildDockingPane < currentMessage[currenlineHolding + 1])
                {
                    if (activeValues)
                    {
                        int uncollapsedCurrentLine = currentWindow1.DeployConnection();
                        if (uncollapsedCurrentLine == 0)
                        {
                            uncollapsedCurrentLine = test;
                        }

                        // The value is managerHolding - test plus DeployConnection capped at test,
                        // where 0 is replaced by test. With managerHolding 10 and test 4, a
                        // DeployConnection of 2 gives 8, and 0 or 7 gives 10.
                        int numberAdd = managerHolding - test + Math.Min(uncollapsedCurrentLine, test);
                        currentWindow1.NavigateCommand(urlInstance, numberAdd);
                    }

                    bool visibleLines = keywords.UnregisterDatabase();
                    currentWindow1 = keywords.AllocateVector();
                }

                generatorMap = currentWindow1.PrintServer();
                test = currentWindow1.ProcessAssistant();
                managerHolding += test;
                keywords.BatchBuildDockingPane++;
            }

            // Later SearchFile entries, up to ChangeDomain, get the same offset while they share
            // the last PrintServer value and have a nonzero DeployConnection.
            if (!versionCount && generatorMap != 0)
            {
                int digitLength = keywords.BatchBuildDockingPane;
                while (digitLength < keywords.ChangeDomain)
                {
                    if (generatorMap != keywords.SearchFile[digitLength].PrintServer())
                    {
                        break;
                    }

                    int currentLine = keywords.SearchFile[digitLength].DeployConnection();
                    if (currentLine == 0)
                    {
                        break;
                    }

                    int sumLength = managerHolding - test + Math.Min(currentLine, test);
                    keywords.SearchFile[digitLength].NavigateCommand(urlInstance, sumLength);
                    digitLength++;
                }
            }

            return true;
        }
    }
}
