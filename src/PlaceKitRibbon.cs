/*
 * Defines the Word document ribbon tab, whose buttons forward clicks to commands on a
 * RibbonViewModel supplied through the constructor. During construction, bitmaps are loaded for
 * the current screen scale and Office theme. If loading throws, the error is traced and built-in
 * Office icons are used instead. Every click goes through Execute, which runs a command only when
 * CanExecute returns true.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Input;
using Microsoft.Office.Tools.Ribbon;
using PlaceKit.ViewModels;
using PlaceKit.Views;

namespace PlaceKit
{
    public partial class PlaceKitRibbon : RibbonBase
    {
        /// <summary>
        /// Commands live in the view model; the ribbon buttons only execute them.
        /// </summary>
        private readonly RibbonViewModel _viewModel;

        /// <summary>
        /// Chains to the parameterless constructor first, so InitializeComponent has created the
        /// buttons before any image is assigned to them.
        /// </summary>
        public PlaceKitRibbon(RibbonViewModel viewModel) : this()
        {
            _viewModel = viewModel;

            try
            {
                SetImages(RibbonImages.Load(ScreenScale(), Tools.OfficeTheme.IsDark()));
            }
            catch (Exception exception)
            {
                // A missing or corrupted bitmap must not break the whole ribbon tab.
                Trace.TraceError("PlaceKit: cannot load the ribbon images: {0}", exception);
                SetOfficeImages();
            }
        }

        /// <summary>Screen scale relative to 96 DPI.</summary>
        private static double ScreenScale()
        {
            // A zero window handle gives a Graphics for the whole screen, which is disposed once
            // DpiX has been read.
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                // DpiX is a float, so the division keeps fractions: 144 DPI gives 1.5 and 96 DPI
                // gives 1.
                return graphics.DpiX / 96;
            }
        }

        /// <summary>
        /// Any icon missing from the dictionary throws KeyNotFoundException, which the
        /// constructor's catch turns into the fallback to Office icons.
        /// </summary>
        private void SetImages(System.Collections.Generic.IReadOnlyDictionary<RibbonIcon, Bitmap> images)
        {
            btnCreate.Image = images[RibbonIcon.Create];
            btnFill.Image = images[RibbonIcon.Fill];
            btnFinalize.Image = images[RibbonIcon.Finalize];
            btnGuide.Image = images[RibbonIcon.Guide];
            btnSettings.Image = images[RibbonIcon.Settings];
            btnAbout.Image = images[RibbonIcon.About];
            btnHire.Image = images[RibbonIcon.Hire];
        }

        private void SetOfficeImages()
        {
            btnCreate.OfficeImageId = "ContentControlText";
            btnFill.OfficeImageId = "EditDocument";
            btnFinalize.OfficeImageId = "ReviewAcceptChange";
            btnGuide.OfficeImageId = "Help";
            btnSettings.OfficeImageId = "PropertySheet";
            btnAbout.OfficeImageId = "Info";
            btnHire.OfficeImageId = "HappyFace";
        }

        private void btnCreate_Click(object sender, RibbonControlEventArgs e)
        {
            Execute(_viewModel.CreateCommand);
        }

        private void btnFill_Click(object sender, RibbonControlEventArgs e)
        {
            Execute(_viewModel.FillCommand);
        }

        private void btnFinalize_Click(object sender, RibbonControlEventArgs e)
        {
            Execute(_viewModel.FinalizeCommand);
        }

        private void btnGuide_Click(object sender, RibbonControlEventArgs e)
        {
            Execute(_viewModel.GuideCommand);
        }

        private void btnSettings_Click(object sender, RibbonControlEventArgs e)
        {
            Execute(_viewModel.SettingsCommand);
        }

        private void btnAbout_Click(object sender, RibbonControlEventArgs e)
        {
            Execute(_viewModel.AboutCommand);
        }

        private void btnHire_Click(object sender, RibbonControlEventArgs e)
        {
            Execute(_viewModel.HireCommand);
        }

        private static void Execute(ICommand command)
        {
            // Commands always receive a null parameter, and a command that cannot execute is
            // skipped without any message to the user.
            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
