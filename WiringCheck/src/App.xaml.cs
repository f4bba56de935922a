/*
 * The start of WiringCheck. It composes the program's assemblies with MEF, exports the shared
 * service locator, region manager and event aggregator, shows the shell window, and initializes the
 * application and then every module found. Closing asks every IApplicationClosing whether the
 * program may exit, and then lets each of them finish.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using ZALRIVO.App.Infrastructure.Interfaces;
using ZALRIVO.App.Infrastructure.ViewModels;
using ZALRIVO.App.Infrastructure.Views;

namespace WiringCheck
{
    public partial class App : Application
    {
        private CompositionContainer container;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Parts are found only in this assembly and in files matching ZALRIVO.*.dll in the
            // program's base directory.
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(App).Assembly),
                new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "ZALRIVO.*.dll"));
            container = new CompositionContainer(catalog);
            var serviceLocator = new MefServiceLocatorAdapter(container);
            // These three instances are exported before any part is requested, so every part
            // importing these interfaces receives these same objects.
            container.ComposeExportedValue<IServiceLocator>(serviceLocator);
            container.ComposeExportedValue<IRegionManager>(new RegionManager());
            container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            // The static ServiceLocator then resolves through the same container.
            ServiceLocator.SetLocatorProvider(() => serviceLocator);

            var menuService = container.GetExportedValue<IMenuService>();
            var shell = new Shell(menuService, container.GetExportedValue<IToolbarService>());
            MainWindow = shell;
            // The parent path "/file" is created in the MenuService constructor, so Exit lands
            // under File; with Order 100 it is placed after items that have lower Order values.
            menuService.RegisterMenuItem(new MenuItemViewModel("/file/exit")
            {
                Text = "E_xit",
                Command = new DelegateCommand(shell.Close),
                Order = 100
            });

            // The application is initialized before the modules, and both run before
            // AddKeyBindings reads the menus.
            container.GetExportedValue<IApplication>().Initialize();
            foreach (var module in container.GetExportedValues<IModule>())
            {
                module.Initialize();
            }

            shell.AddKeyBindings(menuService.Menus);
            shell.Closing += OnShellClosing;
            shell.Show();
        }

        private void OnShellClosing(object sender, CancelEventArgs e)
        {
            var closings = container.GetExportedValues<IApplicationClosing>().ToList();
            // A single refusal cancels the close, and then no OnExit is called; only when all
            // agree does each one get OnExit.
            if (closings.Any(closing => !closing.CanExit()))
            {
                e.Cancel = true;
                return;
            }

            closings.ForEach(closing => closing.OnExit());
        }
    }
}
