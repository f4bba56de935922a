using Microsoft.Practices.Prism.MefExtensions.Modularity;      // [ModuleExport]
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;

namespace ZALRIVO.WiringCheck.Configurator
{
    /// <summary>
    /// Initialize Configurator, build structure and register to main application
    /// </summary>
    [ModuleExport("ConfiguratorModule", typeof(IModule))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ConfiguratorModule : IModule
    {
        private readonly IServiceLocator serviceLocator;
        private Controllers.MainController mainController;        // Only an instance has to be created

        /// <summary>
        /// Import constructor for the module.
        /// </summary>
        [ImportingConstructor]
        public ConfiguratorModule(IServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Performs initialization of the WiringCheck.Configurator module
        /// </summary>
        public void Initialize()
        {
            mainController = serviceLocator.GetInstance<Controllers.MainController>();
        }
    }
}
