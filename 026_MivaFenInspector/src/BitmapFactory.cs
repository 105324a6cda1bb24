/*
 * Replaces the current covered item with a single value. AddWindow 1 adds CopyConnection to the
 * item, and AddWindow 2 takes the entry of FindStream at the coverage index. Any other AddWindow
 * value, or a computed value of 0, leaves the stream unchanged and returns false.
 */
using System.Windows.Forms;
using System.Security.Cryptography;

namespace MivaFen.Inspector
{
    internal class BitmapFactory : NodeOptions
    {
        AssistantHelper ProcessStack;

        internal BitmapFactory(AssistantHelper allowInitialization)
        {
            ProcessStack = allowInitialization;
        }

        private int ProcessMenu()
        {
            return 0x7FFFFFFF;
        }

        public override bool ReplaceComponent(LineService CleanVector)
        {
            bool addTemplate = false;
            VectorTree disposeVector = CleanVector.SelectMenuItem.LoadCommand();
            int postGet = disposeVector.JoinEmulator;
            int menuXml = ProcessStack.SaveToolbar.UncheckDockingPane(disposeVector.JoinEmulator);
            if ((menuXml != -1) ? true : false)
            {
                int goInit = 0;
                switch (ProcessStack.AddWindow)
                {
                    case 1:
                        {
                            int cloneDirectory = ProcessStack.CopyConnection;
                            // The sum is masked with ProcessMenu's 0x7FFFFFFF, which clears the
                            // top bit so a wrapped sum stays non-negative. For example, 10 + (-3)
                            // gives 7, while 5 + (-5) gives 0, and 0 means no replacement.
                            goInit = (postGet + cloneDirectory) & ProcessMenu();
                            break;
                        }
                    case 2:
                        // The range check keeps an index past FindStream from throwing. An
                        // out-of-range index leaves goInit at 0.
                        if ((menuXml >= 0) && (menuXml < ProcessStack.FindStream.Length))
                        {
                            goInit = ProcessStack.FindStream[menuXml];
                        }
                        break;
                }

                if ((goInit != 0) ? true : false)
                {
                    CleanVector.SelectIcon(goInit);
                    addTemplate = true;
                }
            }
            return addTemplate;
        }
    }
}
