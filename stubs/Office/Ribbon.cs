// Stand-in for the VSTO runtime's ribbon types (Microsoft.Office.Tools.Ribbon): the members PlaceKit
// calls, doing the host's part plainly. The factory makes the ribbon items and remembers the ribbons
// made with it; a button raises Click when the host clicks it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    /// <summary>What an add-in hands its ribbons to the host as.</summary>
    public interface IRibbonExtension
    {
    }

    public sealed class RibbonFactory
    {
        internal List<RibbonBase> Ribbons { get; } = new List<RibbonBase>();

        public RibbonTab CreateRibbonTab() => new RibbonTab();

        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();

        public RibbonButton CreateRibbonButton() => new RibbonButton();
    }

    /// <summary>A ribbon part; the host lays it out at once, so pausing the layout does nothing.</summary>
    public abstract class RibbonComponent : Component
    {
        public string Name { get; set; }

        public void SuspendLayout()
        {
        }

        public void ResumeLayout(bool performLayout)
        {
        }

        public void PerformLayout()
        {
        }
    }

    public abstract class RibbonBase : RibbonComponent, IRibbonExtension
    {
        protected RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            factory.Ribbons.Add(this);
        }

        public RibbonFactory Factory { get; }

        public string RibbonType { get; set; }

        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }

    public sealed class RibbonTab : RibbonComponent
    {
        internal RibbonTab()
        {
        }

        public string Label { get; set; }

        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public sealed class RibbonGroup : RibbonComponent
    {
        internal RibbonGroup()
        {
        }

        public string Label { get; set; }

        public IList<RibbonButton> Items { get; } = new List<RibbonButton>();
    }

    public sealed class RibbonButton : RibbonComponent
    {
        internal RibbonButton()
        {
        }

        public event RibbonControlEventHandler Click;

        public string Label { get; set; }

        public RibbonControlSize ControlSize { get; set; }

        public string ScreenTip { get; set; }

        public string SuperTip { get; set; }

        public bool ShowImage { get; set; }

        public Image Image { get; set; }

        public string OfficeImageId { get; set; }

        /// <summary>The host's click on the button.</summary>
        public void PerformClick()
        {
            Click?.Invoke(this, new RibbonControlEventArgs(this));
        }
    }

    public class RibbonControlEventArgs : EventArgs
    {
        public RibbonControlEventArgs(RibbonComponent control)
        {
            Control = control;
        }

        public RibbonComponent Control { get; }
    }

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public abstract class RibbonCollectionBase
    {
        private readonly RibbonFactory _factory;

        protected RibbonCollectionBase(RibbonFactory factory)
        {
            _factory = factory;
        }

        /// <summary>The ribbon of that type made with this collection's factory, or null.</summary>
        public T GetRibbon<T>() where T : RibbonBase
        {
            return _factory.Ribbons.OfType<T>().FirstOrDefault();
        }
    }
}
