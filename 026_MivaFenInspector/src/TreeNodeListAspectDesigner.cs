/*
 * Routes messages to a NodeSettingsAspectDesigner through its four-argument ReduceAspect, passing
 * a level constant, a message, an optional exception and format arguments. Six parameterless
 * extensions act as gates: each rejects a null logger, then returns what ReduceAspect gives for
 * its own level with no message or exception. The remaining methods form six matching groups. In
 * each group the string, formatted and exception overloads write only when that group's gate
 * returns true, the Func<string> overload writes without consulting the gate, and the rest
 * forward, with the exception-first ones moving the exception to third place.
 */
using System;


namespace MivaFen.Inspector
{
    internal static partial class TreeNodeListAspectDesigner
    {
        /// <summary>
        /// Sized from a HideSolution constant and shared by every call that has no format arguments
        /// of its own, including the six gate checks.
        /// </summary>
        internal static readonly object[] akd = new object[PaneScopeAspectDesigner.HideSolution(2962359)];

        /// <summary>
        /// Gate for Join, DetachControl, FormatPackage and CleanEditor; because the null check runs
        /// here, those callers throw ArgumentNullException for a null logger.
        /// </summary>
        public static bool firstContainer(this NodeSettingsAspectDesigner logger)
        {
            GuardLogger(logger);
            return logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962235), null, null, akd);
        }

        /// <summary>
        /// Gate for IncreaseDatabase, BuildFile and GenerateForm; each write in this group uses its
        /// own level constant, not this one.
        /// </summary>
        public static bool BuildDomain(this NodeSettingsAspectDesigner logger)
        {
            GuardLogger(logger);
            return logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962239), null, null, akd);
        }

        /// <summary>
        /// Gate for EnablePage, RemoveEmulator and ClearDomain.
        /// </summary>
        public static bool HideSolution(this NodeSettingsAspectDesigner logger)
        {
            GuardLogger(logger);
            return logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962243), null, null, akd);
        }

        /// <summary>
        /// Gate for NavigateDevice, AllocatePane and SortActivator.
        /// </summary>
        public static bool OrderPackage(this NodeSettingsAspectDesigner logger)
        {
            GuardLogger(logger);
            return logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962247), null, null, akd);
        }

        /// <summary>
        /// Gate for DisconnectXmlFile, PublishServer and GenerateResource.
        /// </summary>
        public static bool Publish(this NodeSettingsAspectDesigner logger)
        {
            GuardLogger(logger);
            return logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962251), null, null, akd);
        }

        /// <summary>
        /// Gate for QuoteView, NavigateIcon and CheckTeltanex. This one-argument extension and the
        /// logger's four-argument ReduceAspect are separate methods.
        /// </summary>
        public static bool ReduceAspect(this NodeSettingsAspectDesigner logger)
        {
            GuardLogger(logger);
            return logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962255), null, null, akd);
        }

        /// <summary>
        /// Not checked against firstContainer: after the null check, the wrapped factory goes
        /// straight to the logger with its own level constant.
        /// </summary>
        public static void SplitBookmark(this NodeSettingsAspectDesigner logger, Func<string> messageFunc)
        {
            GuardLogger(logger);
            logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962259), WrapMessage(messageFunc), null, akd);
        }

        public static void Join(this NodeSettingsAspectDesigner logger, string message)
        {
            // The gate runs first; when it returns false, the message never reaches UpdateIcon.
            if (logger.firstContainer())
            {
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962263), UpdateIcon<string>(message), null, akd);
            }
        }

        /// <summary>
        /// Same argument order as DetachControl, so it only forwards.
        /// </summary>
        public static void ToggleResource(this NodeSettingsAspectDesigner logger, string message, params object[] args) => DetachControl(logger, message, args);

        /// <summary>
        /// The exception comes first here and moves to third place for CleanEditor.
        /// </summary>
        public static void ReplaceConnection(
          this NodeSettingsAspectDesigner logger,
          Exception exception,
          string message,
          params object[] args) => CleanEditor(logger, message, exception, args);

        public static void DetachControl(this NodeSettingsAspectDesigner logger, string message, params object[] args)
        {
            if (logger.firstContainer())
                logger.LogFormat((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962267), message, args);
        }

        public static void FormatPackage(
          this NodeSettingsAspectDesigner logger,
          string message,
          Exception exception)
        {
            if (logger.firstContainer())
            {
                // Passes akd because this overload takes no format arguments.
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962271), UpdateIcon<string>(message), exception, akd);
            }
        }

        public static void CleanEditor(
          this NodeSettingsAspectDesigner logger,
          string message,
          Exception exception,
          params object[] args)
        {
            if (logger.firstContainer())
            {
                // The caller's exception and args both reach the logger in one call.
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962275), UpdateIcon<string>(message), exception, args);
            }
        }

        /// <summary>
        /// Factory overload for the BuildDomain group; it checks only for null.
        /// </summary>
        public static void UncheckEmulator(this NodeSettingsAspectDesigner logger, Func<string> messageFunc)
        {
            GuardLogger(logger);
            logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962279), WrapMessage(messageFunc), null, akd);
        }

        public static void IncreaseDatabase(this NodeSettingsAspectDesigner logger, string message)
        {
            // For a null logger, BuildDomain throws before the message is touched.
            if (logger.BuildDomain())
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962283), UpdateIcon<string>(message), null, akd);
        }

        public static void DeployProject(this NodeSettingsAspectDesigner logger, string message, params object[] args) => BuildFile(logger, message, args);

        /// <summary>
        /// Exception-first form that reorders the arguments for GenerateForm.
        /// </summary>
        public static void InsertBookmark(
          this NodeSettingsAspectDesigner logger,
          Exception exception,
          string message,
          params object[] args) => GenerateForm(logger, message, exception, args);

        public static void BuildFile(this NodeSettingsAspectDesigner logger, string message, params object[] args)
        {
            if (logger.BuildDomain())
                logger.LogFormat((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962287), message, args);
        }

        public static void GenerateForm(
          this NodeSettingsAspectDesigner logger,
          string message,
          Exception exception,
          params object[] args)
        {
            if (logger.BuildDomain())
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962291), UpdateIcon<string>(message), exception, args);
        }

        /// <summary>
        /// Unlike the other factory overloads, this one calls the logger directly without
        /// GuardLogger.
        /// </summary>
        public static void QuoteReference(this NodeSettingsAspectDesigner logger, Func<string> messageFunc) => logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962295), WrapMessage(messageFunc), null, akd);

        public static void EnablePage(this NodeSettingsAspectDesigner logger, string message)
        {
            // This is the gate extension defined above, not PaneScopeAspectDesigner.HideSolution.
            if (logger.HideSolution())
            {
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962299), UpdateIcon<string>(message), null, akd);
            }
        }

        public static void PrintNetwork(
          this NodeSettingsAspectDesigner logger,
          string message,
          params object[] args) => RemoveEmulator(logger, message, args);

        /// <summary>
        /// Exception-first form that reorders the arguments for ClearDomain.
        /// </summary>
        public static void CopyConfig(
          this NodeSettingsAspectDesigner logger,
          Exception exception,
          string message,
          params object[] args) => ClearDomain(logger, message, exception, args);

        public static void RemoveEmulator(this NodeSettingsAspectDesigner logger, string message, params object[] args)
        {
            if (logger.HideSolution())
                logger.LogFormat((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962303), message, args);
        }

        public static void ClearDomain(
          this NodeSettingsAspectDesigner logger,
          string message,
          Exception exception,
          params object[] args)
        {
            if (logger.HideSolution())
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962307), UpdateIcon<string>(message), exception, args);
        }

        public static void Allocate(this NodeSettingsAspectDesigner logger, Func<string> messageFunc)
        {
            GuardLogger(logger);
            // Factory overload for the OrderPackage group, guarded only against a null logger.
            logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962311), WrapMessage(messageFunc), null, akd);
        }

        public static void NavigateDevice(this NodeSettingsAspectDesigner logger, string message)
        {
            // OrderPackage here is this class's gate extension.
            if (logger.OrderPackage())
            {
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962315), UpdateIcon<string>(message), null, akd);
            }
        }

        public static void SearchConnection(
          this NodeSettingsAspectDesigner logger,
          string message,
          params object[] args) => AllocatePane(logger, message, args);

        public static void FreeCommand(
          this NodeSettingsAspectDesigner logger,
          Exception exception,
          string message,
          params object[] args) => SortActivator(logger, message, exception, args);

        public static void AllocatePane(this NodeSettingsAspectDesigner logger, string message, params object[] args)
        {
            if (logger.OrderPackage())
                logger.LogFormat((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962319), message, args);
        }

        public static void SortActivator(
          this NodeSettingsAspectDesigner logger,
          string message,
          Exception exception,
          params object[] args)
        {
            if (logger.OrderPackage())
            {
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962323), UpdateIcon<string>(message), exception, args);
            }
        }

        public static void ChangeNetwork(this NodeSettingsAspectDesigner logger, Func<string> messageFunc)
        {
            GuardLogger(logger);
            // Factory overload for the Publish group, guarded only against a null logger.
            logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962327), WrapMessage(messageFunc), null, akd);
        }

        public static void DisconnectXmlFile(this NodeSettingsAspectDesigner logger, string message)
        {
            // Publish here is this class's gate extension, checked once per call.
            if (logger.Publish())
            {
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962331), UpdateIcon<string>(message), null, akd);
            }
        }

        public static void InsertProject(
          this NodeSettingsAspectDesigner logger,
          string message,
          params object[] args) => PublishServer(logger, message, args);

        public static void FindBuilder(
          this NodeSettingsAspectDesigner logger,
          Exception exception,
          string message,
          params object[] args) => GenerateResource(logger, message, exception, args);

        public static void PublishServer(
          this NodeSettingsAspectDesigner logger,
          string message,
          params object[] args)
        {
            if (logger.Publish())
                logger.LogFormat((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962335), message, args);
        }

        public static void GenerateResource(
          this NodeSettingsAspectDesigner logger,
          string message,
          Exception exception,
          params object[] args)
        {
            if (logger.Publish())
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962339), UpdateIcon<string>(message), exception, args);
        }

        public static void SearchAction(this NodeSettingsAspectDesigner logger, Func<string> messageFunc)
        {
            GuardLogger(logger);
            // Factory overload for the last group, guarded only against a null logger.
            logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962343), WrapMessage(messageFunc), null, akd);
        }

        public static void QuoteView(this NodeSettingsAspectDesigner logger, string message)
        {
            // When the gate returns false, neither UpdateIcon nor the write runs.
            if (logger.ReduceAspect())
            {
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962347), UpdateIcon<string>(message), null, akd);
            }
        }

        public static void DisposeActivator(
          this NodeSettingsAspectDesigner logger,
          string message,
          params object[] args) => NavigateIcon(logger, message, args);

        /// <summary>
        /// Exception-first form that reorders the arguments for CheckTeltanex.
        /// </summary>
        public static void SortDisk(
          this NodeSettingsAspectDesigner logger,
          Exception exception,
          string message,
          params object[] args) => CheckTeltanex(logger, message, exception, args);

        public static void NavigateIcon(
          this NodeSettingsAspectDesigner logger,
          string message,
          params object[] args)
        {
            if (logger.ReduceAspect())
                logger.LogFormat((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962351), message, args);
        }

        public static void CheckTeltanex(
          this NodeSettingsAspectDesigner logger,
          string message,
          Exception exception,
          params object[] args)
        {
            if (logger.ReduceAspect())
            {
                logger.ReduceAspect((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2962355), UpdateIcon<string>(message), exception, args);
            }
        }

        /// <summary>
        /// Shared null check used by all six gates and by every factory overload except
        /// QuoteReference.
        /// </summary>
        private static void GuardLogger(NodeSettingsAspectDesigner logger)
        {
            if (logger == null)
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(786818));
        }

        /// <summary>
        /// Has no gate of its own, so each caller checks its group's gate first; it passes the
        /// caller's args rather than akd.
        /// </summary>
        private static void LogFormat(
          this NodeSettingsAspectDesigner logger,
          TemplateEventArgsAspectDesigner level,
          string message,
          params object[] args) => logger.ReduceAspect(level, UpdateIcon<string>(message), null, args);

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        private static T JoinFile<T>(this T a) => a;

        /// <summary>
        /// Builds a factory for a ProjectAspectDesigner that keeps the wrapped factory's exceptions
        /// from escaping: the exception is handed to logger.aqa and the factory returns null.
        /// </summary>
        internal static Func<string> SaveActivator(
          ProjectAspectDesigner logger,
          Func<string> messageFunc)
        {
            return () =>
            {
                try
                {
                    return messageFunc();
                }
                catch (Exception ex)
                {
                    // Receives the caught exception together with its own level and message
                    // factory and akd; an exception thrown by this call itself is not caught.
                    logger.aqa((TemplateEventArgsAspectDesigner)PaneScopeAspectDesigner.HideSolution(2977153), () => ImageOptionsAspectDesigner.BuildDomain(795370), ex, akd);
                }
                return null;
            };
        }

        /// <summary>
        /// Returns a new delegate that calls messageFunc each time it runs; a null messageFunc is
        /// accepted here and fails with NullReferenceException only when the result is invoked.
        /// </summary>
        private static Func<string> WrapMessage(Func<string> messageFunc)
        {
            return () => messageFunc();
        }
    }
}
