/*
 * A fixed table of records, each bundling a NetworkInvoker value, an enabled flag, an integer code
 * and one value each from TemplateOptions, ToolbarConverter and DeploymentList. Only the
 * constructor sets the fields, and they are read through getter-only properties, so table entries
 * do not change once the static array is built.
 */
namespace MivaFen.Wpf
{
    internal class ActionLoader
    {

        /// <summary>
        /// Ten entries. The first is the only one with the flag false and code 0. The other nine
        /// are enabled, with codes rising by 128 from 2381 to 3405. Only the eighth and ninth rows
        /// use DeploymentList.optionsHandle, and only the eighth and tenth use a ToolbarConverter
        /// value other than activeCancel.
        /// </summary>
        internal static ActionLoader[] rootKeywords = new ActionLoader[]
        {
            new ActionLoader(NetworkInvoker.activeCancel, false, 0, TemplateOptions.dataCount, ToolbarConverter.activeCancel, DeploymentList.activeCancel),
            new ActionLoader(NetworkInvoker.managerDisposed, true,2381,TemplateOptions.dataCount,ToolbarConverter.activeCancel, DeploymentList.activeCancel),
            new ActionLoader(NetworkInvoker.currentGenerator, true,2509,TemplateOptions.handlerToken,ToolbarConverter.activeCancel, DeploymentList.activeCancel),
            new ActionLoader(NetworkInvoker.rootKeywords, true,2637,TemplateOptions.optionsHandle,ToolbarConverter.activeCancel, DeploymentList.activeCancel),
            new ActionLoader(NetworkInvoker.uriInstance, true,2765,TemplateOptions.dataCount,ToolbarConverter.activeCancel, DeploymentList.activeCancel),
            new ActionLoader(NetworkInvoker.lineLength, true,2893,TemplateOptions.activeCancel,ToolbarConverter.activeCancel, DeploymentList.activeCancel),
            new ActionLoader(NetworkInvoker.dataCount, true,3021,TemplateOptions.managerDisposed,ToolbarConverter.activeCancel, DeploymentList.activeCancel),
            new ActionLoader(NetworkInvoker.parentFilter,true,3149,TemplateOptions.managerDisposed,ToolbarConverter.optionsHandle, DeploymentList.optionsHandle),
            new ActionLoader(NetworkInvoker.propStoreHandle, true,3277,TemplateOptions.managerDisposed,ToolbarConverter.activeCancel, DeploymentList.optionsHandle),
            new ActionLoader(NetworkInvoker.childUserData,  true,3405,TemplateOptions.activeCancel,ToolbarConverter.handlerToken, DeploymentList.activeCancel)
        };

        NetworkInvoker invoker;
        bool enabled;
        int code;
        TemplateOptions template;
        ToolbarConverter converter;
        DeploymentList deployment;
        /// <summary>
        /// Stores each argument unchanged, with no checks on any of them.
        /// </summary>
        internal ActionLoader(NetworkInvoker invoker, bool enabled, int code, TemplateOptions template, ToolbarConverter converter, DeploymentList deployment)
        {
            this.invoker = invoker;
            this.enabled = enabled;
            this.code = code;
            this.template = template;
            this.converter = converter;
            this.deployment = deployment;
        }

        /// <summary>
        /// The property names do not match the fields: AllocateContext returns invoker, LoadView
        /// enabled, FormatResource code, JoinNode template, ChangeActivity converter and
        /// QuoteBuilder deployment.
        /// </summary>
        internal NetworkInvoker AllocateContext
        {
            get
            {
                return invoker;
            }
        }

        internal bool LoadView
        {
            get
            {
                return enabled;
            }
        }

        internal int FormatResource
        {
            get
            {
                return code;
            }
        }

        internal TemplateOptions JoinNode
        {
            get
            {
                return template;
            }
        }

        internal ToolbarConverter ChangeActivity
        {
            get
            {
                return converter;
            }
        }

        internal DeploymentList QuoteBuilder
        {
            get
            {
                return deployment;
            }
        }

    }
}
