/*
 * Word's runtime constructs the add-in, and Initialize then reads the application and the task
 * pane collection from the host items and builds the dependency container from them.
 * CreateRibbonObjects resolves the ribbon's view model from that container, so Initialize must run
 * first or _services is still null. OnShutdown disposes the container.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using PlaceKit.ViewModels;

namespace PlaceKit
{
    /// <summary>
    /// The add-in that Word's VSTO runtime creates: it builds the container and hands Word the
    /// PlaceKit tab.
    /// </summary>
    public sealed class ThisAddIn : AddInBase
    {
        internal Application Application;
        internal CustomTaskPaneCollection CustomTaskPanes;
        private ServiceProvider _services;

        public ThisAddIn(Microsoft.Office.Tools.Word.ApplicationFactory factory, IServiceProvider hostItems)
            : base(factory, hostItems)
        {
            Globals.Factory = factory;
        }

        protected override void Initialize()
        {
            Application = GetHostItem<Application>();
            CustomTaskPanes = GetHostItem<CustomTaskPaneCollection>();
            Globals.ThisAddIn = this;
            // The lambdas read the fields each time they are called rather than capturing their
            // current values.
            _services = CompositionRoot.Build(() => Application, () => CustomTaskPanes);
        }

        protected override IRibbonExtension[] CreateRibbonObjects()
        {
            return new IRibbonExtension[] { new PlaceKitRibbon(_services.GetRequiredService<RibbonViewModel>()) };
        }

        protected override void OnShutdown()
        {
            _services.Dispose();
        }
    }
}
