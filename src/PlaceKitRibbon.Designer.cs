namespace PlaceKit
{
    partial class PlaceKitRibbon : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PlaceKitRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            this.InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabPlaceKit = this.Factory.CreateRibbonTab();
            this.grpPlaceholders = this.Factory.CreateRibbonGroup();
            this.btnCreate = this.Factory.CreateRibbonButton();
            this.btnFill = this.Factory.CreateRibbonButton();
            this.btnFinalize = this.Factory.CreateRibbonButton();
            this.grpGeneral = this.Factory.CreateRibbonGroup();
            this.btnGuide = this.Factory.CreateRibbonButton();
            this.btnSettings = this.Factory.CreateRibbonButton();
            this.btnAbout = this.Factory.CreateRibbonButton();
            this.grpBralaNo = this.Factory.CreateRibbonGroup();
            this.btnHire = this.Factory.CreateRibbonButton();
            this.tabPlaceKit.SuspendLayout();
            this.grpPlaceholders.SuspendLayout();
            this.grpGeneral.SuspendLayout();
            this.grpBralaNo.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPlaceKit
            // 
            this.tabPlaceKit.Groups.Add(this.grpPlaceholders);
            this.tabPlaceKit.Groups.Add(this.grpGeneral);
            this.tabPlaceKit.Groups.Add(this.grpBralaNo);
            this.tabPlaceKit.Label = "PlaceKit";
            this.tabPlaceKit.Name = "tabPlaceKit";
            // 
            // grpPlaceholders
            // 
            this.grpPlaceholders.Items.Add(this.btnCreate);
            this.grpPlaceholders.Items.Add(this.btnFill);
            this.grpPlaceholders.Items.Add(this.btnFinalize);
            this.grpPlaceholders.Label = "Placeholders";
            this.grpPlaceholders.Name = "grpPlaceholders";
            // 
            // btnCreate
            // 
            this.btnCreate.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnCreate.Label = "Create";
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.ScreenTip = "Create placeholders";
            this.btnCreate.ShowImage = true;
            this.btnCreate.SuperTip = "Turn every {{text}} marker in the document into a content control that you can fil" +
    "l in later.";
            this.btnCreate.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnCreate_Click);
            // 
            // btnFill
            // 
            this.btnFill.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnFill.Label = "Fill";
            this.btnFill.Name = "btnFill";
            this.btnFill.ScreenTip = "Fill placeholders";
            this.btnFill.ShowImage = true;
            this.btnFill.SuperTip = "Open the editor to find, review and fill in all placeholders of the document in o" +
    "ne place. It opens in the side panel or in a separate window, as chosen in Setti" +
    "ngs.";
            this.btnFill.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnFill_Click);
            // 
            // btnFinalize
            // 
            this.btnFinalize.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnFinalize.Label = "Finalize";
            this.btnFinalize.Name = "btnFinalize";
            this.btnFinalize.ScreenTip = "Finalize the document";
            this.btnFinalize.ShowImage = true;
            this.btnFinalize.SuperTip = "Turn the placeholders into regular text when the document is ready. For placehold" +
    "ers that are not filled in, you choose: turn them back into markers or delete th" +
    "em.";
            this.btnFinalize.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnFinalize_Click);
            // 
            // grpGeneral
            // 
            this.grpGeneral.Items.Add(this.btnGuide);
            this.grpGeneral.Items.Add(this.btnSettings);
            this.grpGeneral.Items.Add(this.btnAbout);
            this.grpGeneral.Label = "General";
            this.grpGeneral.Name = "grpGeneral";
            // 
            // btnGuide
            // 
            this.btnGuide.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnGuide.Label = "Guide";
            this.btnGuide.Name = "btnGuide";
            this.btnGuide.ScreenTip = "Try PlaceKit";
            this.btnGuide.ShowImage = true;
            this.btnGuide.SuperTip = "Open a sample warranty claim with the steps to try: create the placeholders, fill" +
    " them in and finalize the document.";
            this.btnGuide.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnGuide_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnSettings.Label = "Settings";
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.ScreenTip = "Settings";
            this.btnSettings.ShowImage = true;
            this.btnSettings.SuperTip = "Change the placeholder markers and what happens after placeholders are created.";
            this.btnSettings.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnSettings_Click);
            // 
            // btnAbout
            // 
            this.btnAbout.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAbout.Label = "About";
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.ScreenTip = "About PlaceKit";
            this.btnAbout.ShowImage = true;
            this.btnAbout.SuperTip = "Version, developer and website.";
            this.btnAbout.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAbout_Click);
            // 
            // grpBralaNo
            // 
            this.grpBralaNo.Items.Add(this.btnHire);
            this.grpBralaNo.Label = "BralaNo";
            this.grpBralaNo.Name = "grpBralaNo";
            // 
            // btnHire
            // 
            this.btnHire.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnHire.Label = "Need a .NET Developer?";
            this.btnHire.Name = "btnHire";
            this.btnHire.ScreenTip = "C# and .NET development for your business";
            this.btnHire.ShowImage = true;
            this.btnHire.SuperTip = "PlaceKit is made by Jordan Ellery, a C# and .NET developer with 11 years of " +
    "experience: WPF and desktop business software, REST APIs and integrations, AI in" +
    "tegration, Office add-ins, Excel and VBA automation, SQL Server and reporting. Op" +
    "ens bralano.example, where you can describe your problem; the initial assessment " +
    "is free.";
            this.btnHire.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnHire_Click);
            // 
            // PlaceKitRibbon
            // 
            this.Name = "PlaceKitRibbon";
            this.RibbonType = "Microsoft.Word.Document";
            this.Tabs.Add(this.tabPlaceKit);
            this.tabPlaceKit.ResumeLayout(false);
            this.tabPlaceKit.PerformLayout();
            this.grpPlaceholders.ResumeLayout(false);
            this.grpPlaceholders.PerformLayout();
            this.grpGeneral.ResumeLayout(false);
            this.grpGeneral.PerformLayout();
            this.grpBralaNo.ResumeLayout(false);
            this.grpBralaNo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabPlaceKit;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpPlaceholders;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpGeneral;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpBralaNo;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnCreate;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnFill;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnFinalize;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnGuide;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnSettings;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAbout;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnHire;
    }

    partial class ThisRibbonCollection
    {
        internal PlaceKitRibbon PlaceKitRibbon
        {
            get { return this.GetRibbon<PlaceKitRibbon>(); }
        }
    }
}
