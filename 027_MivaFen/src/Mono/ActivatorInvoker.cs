/*
 * Applies matching rules from a NodeSet to the layout state in a TeltanexEventArgs. JoinServer is
 * the entry point, and it only runs a pass when the rule array is non-empty and its first rule has
 * FreeNetwork 0. Each rule whose DisconnectPlugin equals ImageEditor.FormatControl of the current
 * text file is dispatched on its FreeNetwork, and a rule can be bracketed by two CleanMenuItem
 * calls. The three constructor arguments are shared by every step of a pass.
 */
namespace MivaFen.Mono
{
    partial class ActivatorInvoker
    {
        EmulatorDictionary generatorToken;
        MivaFen.Graphics.Fonts.Otf.OtfFont userDataSet;
        TeltanexEventArgs activeKeywords;
        /// <summary>
        /// Position of the rule being visited. It is reset to 0 at construction and at the start of
        /// each pass, and it advances after every rule, matched or not.
        /// </summary>
        int reasonList;

        public ActivatorInvoker(EmulatorDictionary generatorToken, MivaFen.Graphics.Fonts.Otf.OtfFont userDataSet, TeltanexEventArgs activeKeywords)
        {
            this.generatorToken = generatorToken;
            this.userDataSet = userDataSet;
            this.activeKeywords = activeKeywords;
            reasonList = 0;
        }

        internal void JoinServer(NodeSet generatorToken)
        {
            // An empty rule array does nothing, and otherwise the first rule's FreeNetwork alone
            // decides whether any rule runs.
            if(generatorToken.SelectPage.Length != 0)
            {
                if(generatorToken.SelectPage[0].FreeNetwork == 0)
                {
                    bool categoryPosition = OrderDeployment(generatorToken);
                }
            }
        }

        private bool OrderDeployment(NodeSet generatorToken)
        {
            activeKeywords.SaveCommand(0, -1);

            bool bActivated = false;
            bool iconChecked = false;
            reasonList = 0;
            QueueResolver rule;
            int length = generatorToken.SelectPage.Length;
            for(int i = 0; i < length; i++)
            {
                rule = generatorToken.SelectPage[i];
                if(ImageEditor.FormatControl(activeKeywords.ListConnection.userDataSet) == rule.DisconnectPlugin)
                {
                    // True when EnableMemory differs from the text-file test. For example,
                    // EnableMemory false while the text file is TextFile.activeKeywords gives
                    // true.
                    bool shouldBuild = !(rule.EnableMemory == (activeKeywords.ListConnection.userDataSet == TextFile.activeKeywords || activeKeywords.ListConnection.userDataSet == TextFile.categoryPosition));
                    // iconChecked limits the ViewAttribute rewrite to the first matching rule with
                    // LoadOptions set, even when later rules also set it.
                    if(!iconChecked && rule.LoadOptions)
                    {
                        iconChecked = true;
                        ViewAttribute[] itemList = activeKeywords.OpenIcon;
                        for(int j = activeKeywords.DisposeDirectory, k = 0; k < j; k++)
                        {
                            itemList[k].CheckIcon = Template.userDataSet;
                            // The value is -1 for TextFile.userDataSet or TextFile.reasonList and
                            // 1 for any other text file.
                            itemList[k].DisposeEmulator = (short)(activeKeywords.ListConnection.userDataSet == TextFile.userDataSet || activeKeywords.ListConnection.userDataSet == TextFile.reasonList ? -1 : 1);
                        }
                    }
                    if(shouldBuild)
                    {
                        // CleanMenuItem runs both before and after the rule, so the rule is
                        // applied between the two calls.
                        activeKeywords.CleanMenuItem();
                    }
                    // The |= keeps the result true once any rule reports activation, and later
                    // rules still run.
                    bActivated |= OrderDeployment(rule);
                    if(shouldBuild)
                    {
                        activeKeywords.CleanMenuItem();
                    }
                }
                reasonList++;
            }
            return bActivated;
        }

        private bool OrderDeployment(QueueResolver generatorToken)
        {
            // Only FreeNetwork 0 and 2 are dispatched, and any other value yields false.
            switch(generatorToken.FreeNetwork)
            {
                case 0:
                    return QuoteFunction(generatorToken);
                case 2:
                    return GenerateGroup(generatorToken);
            }
            return false;
        }

        private bool QuoteFunction(QueueResolver generatorToken)
        {
            // A rule is skipped with false when the dictionary's CopyQueue is off or the rule has
            // EnableMemory set. Otherwise it is applied and reports true.
            if(!this.generatorToken.CopyQueue)
                return false;
            if(generatorToken.EnableMemory)
                return false;
            // A fresh ResourceConverter is built for each applied rule.
            ResourceConverter grammar = new ResourceConverter(generatorToken, generatorToken.LoadOptions);
            grammar.HidePackage(userDataSet, activeKeywords, this.generatorToken.ListConnection, true);
            return true;
        }
    }
}
