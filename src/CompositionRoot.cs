/*
 * Builds the add-in's dependency injection container. The host wrappers are registered as
 * ready-made instances around the accessor delegates passed in. The business services, UI services
 * and RibbonViewModel are singletons, so every consumer shares one instance. SettingsViewModel and
 * AboutViewModel are transient, so each resolve creates a new one.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Services;
using PlaceKit.ViewModels;

namespace PlaceKit
{
    internal static class CompositionRoot
    {
        public static ServiceProvider Build(Func<Application> application, Func<CustomTaskPaneCollection> taskPanes)
        {
            var services = new ServiceCollection();

            // Host services wrap the host's lazy accessors.
            services.AddSingleton<IWordHost>(new WordHost(application));
            services.AddSingleton<ITaskPaneService>(new TaskPaneService(taskPanes));
            // Product information is read from this assembly once, while the container is built.
            services.AddSingleton(ProductInfo.FromAssembly(typeof(CompositionRoot).Assembly));

            // Business and UI services.
            services.AddSingleton<ISettingsService, RegistrySettingsService>();
            services.AddSingleton<IPlaceholderService, PlaceholderService>();
            services.AddSingleton<IDialogService, DialogService>();
            services.AddSingleton<IProgressService, ProgressService>();
            services.AddSingleton<IUrlLauncher, UrlLauncher>();
            services.AddSingleton<IEditorService, EditorService>();
            services.AddSingleton<IPlaceholderValuesFile, PlaceholderValuesFile>();
            services.AddSingleton<IGuideService, GuideService>();

            // --- View models ---
            services.AddSingleton<RibbonViewModel>();
            services.AddTransient<SettingsViewModel>();
            services.AddTransient<AboutViewModel>();

            // ValidateOnBuild makes this call throw if any registered constructor dependency
            // cannot be resolved, so wiring errors show up at startup instead of at first use.
            return services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });
        }
    }
}
