/*
 * Print settings for one printer model supporting two paper size numbers, 29 and 62, with each
 * getter switching on the number passed to the constructor. Both sizes print portrait. Size 62
 * gives a 150 by 234 page with margin (-45, 65, 0, 0) and a coordinate swap. Size 29 gives a 341
 * by 110 page with margin (20, 5, 0, 0) and no swap. GetTemplatePath picks the matching embedded
 * template and writes it to the temp folder.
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


    public class BrotherQL720NWl : PrinterCoreSetting
    {
        private int _selectedPaperSize;

        public BrotherQL720NWl(int SelectedPaperSize)
        {
            _selectedPaperSize = SelectedPaperSize;
        }

        /// <summary>
        /// A fresh list is built on each read. The setter stores its value in the base class, which
        /// this getter ignores.
        /// </summary>
        public override List<int> AvaiablePaperWidth { get { return new List<int>() { 29 , 62 }; } set => base.AvaiablePaperWidth = value; }
        public override Size GetPaperSize
        {
            get
            {
                var size = new Size();
                switch (_selectedPaperSize)
                {
                    case 62:
                        size = new Size(150, 234);
                        break;
                    case 29:
                        size = new Size(341, 110);
                        break;
                }
                // Any number other than 29 or 62 leaves the default Size of zero width and height.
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
                    case 62:
                        return PageOrientation.Portrait;
                    case 29:
                        return PageOrientation.Portrait;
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
                // Unlisted numbers keep a zero Thickness.
                switch (_selectedPaperSize)
                {
                    case 29:
                        size = new Thickness(20, 5, 0, 0); 
                        break;
                    case 62:
                        size = new Thickness(-45, 65, 0, 0);
                        break;
                }
                return size;
            }
            set => base.GetRequiredMargin = value;
        }

        public override PageMediaSizeName PaperType
        {
            get => PageMediaSizeName.BusinessCard; set => base.PaperType = value;
        }

        public override bool RequireCoordinatesSwap
        {
            get
            {
                // Only 29 turns the swap off; 62 and any unlisted number return true.
                switch (_selectedPaperSize)
                {
                    case 29: return false;
                }
                return true;
            }
            set => base.RequireCoordinatesSwap = value;
        }

        protected override string GetTemplatePath()
        {
            var resourceNameBrotherQL720NW_62mm = "MVVM.Print.BrotherQL720NW_62mm.lbx";

            var tempPath = Path.GetTempPath();
            if (!tempPath.EndsWith("\\")) tempPath += '\\';

            // Size 29 selects the 29 template and 29_QL.lbx. Any other value falls through to the
            // 62 template and 62_QL.lbx; for example, size 12 would write the 62 template.
            if (_selectedPaperSize == 29)
            {
                resourceNameBrotherQL720NW_62mm = "MVVM.Print.BrotherQL720NW_29mm.lbx";
                tempPath += "29_QL.lbx";
            }
            else tempPath += "62_QL.lbx";

            // The temp file is overwritten on each call. A missing resource gives a null stream,
            // and CopyTo then throws.
            using (Stream fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceNameBrotherQL720NW_62mm))
            using (FileStream toFileStream = new FileStream(tempPath, FileMode.Create))
            {
                fileStream.CopyTo(toFileStream);
            }

            return tempPath;
        }
    }
}
