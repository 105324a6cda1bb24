/*
 * Abstract decorator over a wrapped BookmarkSettings. Every interface member is implemented
 * explicitly and routed to an internal virtual or abstract member. By default each virtual member
 * forwards to the wrapped instance, so a subclass overrides only what it changes. The three
 * abstract members have no default and must be supplied by each subclass. After AddBuilder and
 * ResolveSolution are forwarded, fontLength is refreshed from ListImage.
 */
namespace MivaFen.Mono
{
    internal abstract class TeltanexSite : BookmarkSettings
    {
        /// <summary>
        /// Set once by the constructor. If it is null, the first forwarded call throws
        /// NullReferenceException.
        /// </summary>
        internal BookmarkSettings timerLength;

        /// <summary>
        /// Holds a copy of ListImage taken after AddBuilder or ResolveSolution. It stays 0 until
        /// one of them runs and does not follow later changes made by other means.
        /// </summary>
        internal int fontLength;

        /// <summary>
        /// These three have no forwarding default. ControlType, for example, answers them by
        /// converting between int and double sample arrays.
        /// </summary>
        internal abstract int DeleteEditor(int previousName);
        internal abstract ActionService ProcessForm(ActionService previousName, int idInstance);
        internal abstract ActionService ListDatabase(ActionService previousName, int idInstance);

        protected internal TeltanexSite(BookmarkSettings previousName) : base()
        {
            this.timerLength = previousName;
        }
        /// <summary>
        /// The explicit members route calls made through a BookmarkSettings reference to the
        /// virtual members below, so an override takes effect whichever way the object is reached.
        /// </summary>
        int BookmarkSettings.ClearImage
        {
            get { return this.ClearImage; }
        }

        int BookmarkSettings.ResolveOptions
        {
            get { return this.ResolveOptions; }
        }

        int BookmarkSettings.ToggleMethod
        {
            get { return this.ToggleMethod; }
        }

        int BookmarkSettings.ConnectWindow
        {
            get { return this.ConnectWindow; }
        }

        int BookmarkSettings.JoinMenuItem
        {
            get { return this.JoinMenuItem; }
        }

        int BookmarkSettings.QuoteProcess
        {
            get { return this.QuoteProcess; }
        }

        int BookmarkSettings.ChangeEmulator
        {
            get { return this.ChangeEmulator; }
        }

        int BookmarkSettings.ListImage
        {
            get { return this.ListImage; }
        }

        int BookmarkSettings.CloneAssistant
        {
            get { return this.CloneAssistant; }
        }

        int BookmarkSettings.CheckMemory
        {
            get { return this.CheckMemory; }
        }

        int BookmarkSettings.CloneClient
        {
            get { return this.CloneClient; }
        }

        int BookmarkSettings.ToggleOutline
        {
            get { return this.ToggleOutline; }
        }

        int BookmarkSettings.CloseBitmap(int previousName)
        {
            return this.CloseBitmap(previousName);
        }

        int BookmarkSettings.AttachAction(int previousName)
        {
            return this.AttachAction(previousName);
        }

        int BookmarkSettings.QuoteFile(int previousName, int idInstance)
        {
            return this.QuoteFile(previousName, idInstance);
        }

        int BookmarkSettings.CleanActivator(int previousName, int idInstance)
        {
            return this.CleanActivator(previousName, idInstance);
        }

        int BookmarkSettings.FreeGroup(int previousName)
        {
            return this.FreeGroup(previousName);
        }

        int BookmarkSettings.NavigateMemory(int previousName)
        {
            return this.NavigateMemory(previousName);
        }

        int BookmarkSettings.NavigateDeployment(int previousName)
        {
            return this.NavigateDeployment(previousName);
        }

        void BookmarkSettings.AddBuilder(int previousName, int idInstance)
        {
            this.AddBuilder(previousName, idInstance);
        }

        void BookmarkSettings.ResolveSolution()
        {
            this.ResolveSolution();
        }

        ConditionTable BookmarkSettings.AllocateFunction(ConditionTable previousName)
        {
            return this.AllocateFunction(previousName);
        }

        int BookmarkSettings.CopyDevice(int previousName)
        {
            return this.CopyDevice(previousName);
        }

        int BookmarkSettings.JoinXmlFile(int previousName)
        {
            return this.JoinXmlFile(previousName);
        }

        ConditionTable BookmarkSettings.ClearEmulator(ConditionTable previousName)
        {
            return this.ClearEmulator(previousName);
        }

        /// <summary>
        /// Both ClearEmulator overloads are routed separately, one taking a ConditionTable and one
        /// taking no argument.
        /// </summary>
        int BookmarkSettings.ClearEmulator()
        {
            return this.ClearEmulator();
        }

        /// <summary>
        /// Interface calls to the three abstract members reach the subclass implementation in the
        /// same way.
        /// </summary>
        int BookmarkSettings.DeleteEditor(int previousName)
        {
            return this.DeleteEditor(previousName);
        }

        ActionService BookmarkSettings.ProcessForm(ActionService previousName, int idInstance)
        {
            return this.ProcessForm(previousName, idInstance);
        }

        ActionService BookmarkSettings.ListDatabase(ActionService previousName, int idInstance)
        {
            return this.ListDatabase(previousName, idInstance);
        }

        /// <summary>
        /// The default getters read from the wrapped instance on every call and cache nothing.
        /// </summary>
        internal virtual int ClearImage
        {
            get { return this.timerLength.ClearImage; }
        }

        internal virtual int ResolveOptions
        {
            get { return this.timerLength.ResolveOptions; }
        }

        internal virtual int ToggleMethod
        {
            get { return this.timerLength.ToggleMethod; }
        }

        internal virtual int ConnectWindow
        {
            get { return this.timerLength.ConnectWindow; }
        }

        internal virtual int JoinMenuItem
        {
            get { return this.timerLength.JoinMenuItem; }
        }

        internal virtual int QuoteProcess
        {
            get { return this.timerLength.QuoteProcess; }
        }

        internal virtual int ChangeEmulator
        {
            get { return this.timerLength.ChangeEmulator; }
        }

        internal virtual int ListImage
        {
            get { return this.timerLength.ListImage; }
        }

        internal virtual int CloneAssistant
        {
            get { return this.timerLength.CloneAssistant; }
        }

        internal virtual int CheckMemory
        {
            get { return this.timerLength.CheckMemory; }
        }

        internal virtual int CloneClient
        {
            get { return this.timerLength.CloneClient; }
        }

        internal virtual int ToggleOutline
        {
            get { return this.timerLength.ToggleOutline; }
        }

        internal virtual int CloseBitmap(int previousName)
        {
            return this.timerLength.CloseBitmap(previousName);
        }

        internal virtual int AttachAction(int previousName)
        {
            return this.timerLength.AttachAction(previousName);
        }

        internal virtual int QuoteFile(int previousName, int idInstance)
        {
            return this.timerLength.QuoteFile(previousName, idInstance);
        }

        internal virtual int CleanActivator(int previousName, int idInstance)
        {
            return this.timerLength.CleanActivator(previousName, idInstance);
        }

        internal virtual int FreeGroup(int previousName)
        {
            return this.timerLength.FreeGroup(previousName);
        }

        internal virtual int NavigateMemory(int previousName)
        {
            return this.timerLength.NavigateMemory(previousName);
        }

        internal virtual int NavigateDeployment(int previousName)
        {
            return this.timerLength.NavigateDeployment(previousName);
        }

        /// <summary>
        /// The call is forwarded first so that ListImage is read after the wrapped instance has
        /// processed it. ListImage is read through the virtual property, so a subclass override of
        /// ListImage is the value cached.
        /// </summary>
        internal virtual void AddBuilder(int previousName, int idInstance)
        {
            this.timerLength.AddBuilder(previousName, idInstance);

            this.fontLength = ListImage;
        }

        /// <summary>
        /// The same forward-then-refresh order applies as in AddBuilder.
        /// </summary>
        internal virtual void ResolveSolution()
        {
            this.timerLength.ResolveSolution();

            this.fontLength = ListImage;
        }

        /// <summary>
        /// Whatever the wrapped instance returns is passed back unchanged.
        /// </summary>
        internal virtual ConditionTable AllocateFunction(ConditionTable previousName)
        {
            return this.timerLength.AllocateFunction(previousName);
        }

        internal virtual int CopyDevice(int previousName)
        {
            return this.timerLength.CopyDevice(previousName);
        }

        internal virtual int JoinXmlFile(int previousName)
        {
            return this.timerLength.JoinXmlFile(previousName);
        }

        internal virtual ConditionTable ClearEmulator(ConditionTable previousName)
        {
            return this.timerLength.ClearEmulator(previousName);
        }

        internal virtual int ClearEmulator()
        {
            return this.timerLength.ClearEmulator();
        }
    }
}
