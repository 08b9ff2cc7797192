/*
 * Print settings for one printer model, each derived from the paper size number passed to the
 * constructor. Only 12 has a full set of values: a page of 12 by 100, portrait, with margin (-45,
 * 65, 0, 0). Other numbers fall back to an empty Size and a zero Thickness. GetTemplatePath copies
 * an embedded template to a fixed file in the temp folder and returns that path.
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


    public class BrotherPT9700PC : PrinterCoreSetting
    {
        private int _selectedPaperSize;

        public BrotherPT9700PC(int SelectedPaperSize)
        {
            _selectedPaperSize = SelectedPaperSize;
        }

        /// <summary>
        /// A new one-item list is built on each read. The setter passes its value to the base
        /// class, but this getter never reads it back; the same holds for every overridden property
        /// in this class.
        /// </summary>
        public override List<int> AvaiablePaperWidth { get { return new List<int>() { 12 }; } set => base.AvaiablePaperWidth = value; }
        public override Size GetPaperSize
        {
            get
            {
                var size = new Size();
                switch (_selectedPaperSize)
                {
                    case 12:
                        size = new Size(12, 100);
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
                // Besides 12, the value 62 maps to Landscape; any other number gives Unknown.
                switch (_selectedPaperSize)
                {
                    case 12:
                        return PageOrientation.Portrait;
                    case 62:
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
                    case 12:
                        size = new Thickness(-45, 65, 0, 0);
                        break;
                }
                return size;
            }
            set => base.GetRequiredMargin = value;
        }

        public override PageMediaSizeName PaperType
        {
            // BusinessCard is returned whatever paper size was chosen.
            get => PageMediaSizeName.BusinessCard; set => base.PaperType = value;
        }
        public override bool RequireCoordinatesSwap
        {
            get
            {
                // Both branches return true, so every paper size asks for a coordinate swap.
                switch (_selectedPaperSize)
                {
                    case 12: return true;
                }
                return true;
            }
            set => base.RequireCoordinatesSwap = value;
        }

        protected override string GetTemplatePath()
        {
            var resourceNameBrotherQL720NW_62mm = "MVVM.Print.BrotherPT9700PC_12mm.lbx";

            var tempPath = Path.GetTempPath();
            if (!tempPath.EndsWith("\\")) tempPath += '\\';
         
            // FileMode.Create below overwrites this file on each call, so repeated calls reuse one
            // temp file.
            tempPath += "12_PT.lbx";

            // GetManifestResourceStream returns null when the resource name is not embedded, and
            // CopyTo then throws.
            using (Stream fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceNameBrotherQL720NW_62mm))
            using (FileStream toFileStream = new FileStream(tempPath, FileMode.Create))
            {
                fileStream.CopyTo(toFileStream);
            }

            return tempPath;
        }
    }
}
