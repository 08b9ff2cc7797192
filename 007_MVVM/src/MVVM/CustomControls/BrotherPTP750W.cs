/*
 * Print settings for one printer model, keyed by the paper size number passed to the constructor;
 * only 24 is listed and mapped. For 24 the page is 260 by 650, landscape, with a zero margin. Any
 * other number gives an empty Size, Unknown orientation and the same zero margin. The print
 * template is copied from an embedded resource to a fixed temp file, and that path is returned.
 */
using MVVM.Print;
using System;
using System.Collections.Generic;
using System.IO;
using System.Printing;
using System.Reflection;
using System.Windows;

namespace MVVM.CustomControls
{


    public class BrotherPTP750W : PrinterCoreSetting
    {
        private int _selectedPaperSize;

        public BrotherPTP750W(int SelectedPaperSize)
        {
            _selectedPaperSize = SelectedPaperSize;
        }

        /// <summary>
        /// A fresh list is returned on each read. Values assigned through the setter go to the base
        /// class, but this getter never returns them.
        /// </summary>
        public override List<int> AvaiablePaperWidth { get { return new List<int>() { 24 }; } set => base.AvaiablePaperWidth = value; }
        public override Size GetPaperSize
        {
            get
            {
                var size = new Size();
                switch (_selectedPaperSize)
                {
                    case 24:
                        size = new Size(260, 650);
                        break;
                }
                return size;
            }
            set => base.GetPaperSize = value;
        }
        public override PageOrientation DocumentOrientation
        {
            get
            {
                switch (_selectedPaperSize)
                {
                    case 24:
                        return PageOrientation.Landscape;
                }
                return PageOrientation.Unknown;
            }
            set => base.DocumentOrientation = value;
        }
        public override Thickness GetRequiredMargin
        {
            get
            {
                var size = new Thickness();
                switch (_selectedPaperSize)
                {
                    case 24:
                        size = new Thickness(0, 0, 0, 0);
                        break;
                }
                return size;
            }
            set => base.GetRequiredMargin = value;
        }
        /// <summary>
        /// BusinessCard is returned whatever paper size was chosen.
        /// </summary>
        public override PageMediaSizeName PaperType
        {
            get => PageMediaSizeName.BusinessCard; set => base.PaperType = value;
        }

        public override bool RequireCoordinatesSwap
        {
            get
            {
                // The switch has no cases, so no paper size ever asks for a coordinate swap.
                switch (_selectedPaperSize)
                {
                }
                return false;
            }
            set => base.RequireCoordinatesSwap = value;
        }

        protected override string GetTemplatePath()
        {
            var resourceNameBrotherP750W = "MVVM.Print.BrotherPTP750W_24mm.lbx";

            var tempPath = Path.GetTempPath();
            if (!tempPath.EndsWith("\\")) tempPath += '\\';

            // Each call overwrites 24_PT.lbx in the temp folder through FileMode.Create.
            tempPath += "24_PT.lbx";

            // A resource name that is not embedded yields a null stream, and CopyTo then throws.
            using (Stream fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceNameBrotherP750W))
            using (FileStream toFileStream = new FileStream(tempPath, FileMode.Create))
            {
                fileStream.CopyTo(toFileStream);
            }

            return tempPath;
        }
    }
}
