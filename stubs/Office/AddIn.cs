// Stand-in for the VSTO runtime's add-in types (Microsoft.Office.Tools, Microsoft.Office.Tools.Word)
// and Office's core enums (Microsoft.Office.Core): the members PlaceKit calls or overrides. The host
// creates the add-in with a factory and its host items, starts it, and shows a task pane's control
// in a plain WinForms Form while the pane is visible.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Core
{
    // Office's own numbers.
    public enum RibbonControlSize
    {
        RibbonControlSizeLarge = 1,
    }

    public enum MsoCTPDockPosition
    {
        msoCTPDockPositionRight = 2,
    }

    public enum MsoCTPDockPositionRestrict
    {
        msoCTPDockPositionRestrictNoHorizontal = 2,
    }
}

namespace Microsoft.Office.Tools.Word
{
    /// <summary>The runtime's factory for one host application.</summary>
    public sealed class ApplicationFactory
    {
        private readonly RibbonFactory _ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory() => _ribbonFactory;
    }
}

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        private readonly IServiceProvider _hostItems;

        /// <param name="hostItems">Hands out the host's objects (the application, the task panes) by type.</param>
        protected AddInBase(Word.ApplicationFactory factory, IServiceProvider hostItems)
        {
            _hostItems = hostItems;
        }

        /// <summary>The runtime's start: the add-in initializes, then hands over its ribbons.</summary>
        public IRibbonExtension[] Start()
        {
            Initialize();
            return CreateRibbonObjects();
        }

        /// <summary>The runtime's end, as the host closes.</summary>
        public void Shutdown() => OnShutdown();

        protected T GetHostItem<T>() => (T)_hostItems.GetService(typeof(T));

        protected virtual void Initialize()
        {
        }

        protected virtual IRibbonExtension[] CreateRibbonObjects() => new IRibbonExtension[0];

        protected virtual void OnShutdown()
        {
        }
    }

    public sealed class CustomTaskPaneCollection
    {
        private readonly List<CustomTaskPane> _panes = new List<CustomTaskPane>();

        public IReadOnlyList<CustomTaskPane> Panes => _panes;

        public CustomTaskPane Add(UserControl control, string title, object window)
        {
            var pane = new CustomTaskPane(control, title, window);
            _panes.Add(pane);
            return pane;
        }

        public void Remove(CustomTaskPane pane)
        {
            pane.Visible = false;
            _panes.Remove(pane);
        }
    }

    public sealed class CustomTaskPane
    {
        private Form _form;

        internal CustomTaskPane(UserControl control, string title, object window)
        {
            Control = control;
            Title = title;
            Window = window;
        }

        public UserControl Control { get; }

        public string Title { get; }

        public object Window { get; }

        public MsoCTPDockPosition DockPosition { get; set; }

        public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }

        public int Width
        {
            get => Form.Width;
            set => Form.Width = value;
        }

        public bool Visible
        {
            get => _form?.Visible == true;
            set => Form.Visible = value;
        }

        /// <summary>The plain window the host shows the pane's control in.</summary>
        private Form Form
        {
            get
            {
                if (_form == null)
                {
                    _form = new Form { Text = Title, Height = 600 };
                    Control.Dock = DockStyle.Fill;
                    _form.Controls.Add(Control);
                }

                return _form;
            }
        }
    }
}
