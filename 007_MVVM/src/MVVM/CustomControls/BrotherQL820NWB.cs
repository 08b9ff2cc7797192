/*
 * Print settings for a second printer model that returns the same values as the other class
 * supporting 29 and 62. Both sizes print portrait; 62 is 150 by 234 with a swap, and 29 is 341 by
 * 110 without one. Its overrides are get-only, so no values can be assigned through this type.
 * GetTemplatePath uses the same embedded templates and temp file names (29_QL.lbx, 62_QL.lbx) as
 * that class, so both classes write over the same files.
 */
using Helpers;
using MVVM.Print;
using System;
using System.Collections.Generic;
using System.IO;
using System.Printing;
using System.Reflection;
using System.Windows;

namespace MVVM.CustomControls
{
    public class BrotherQL820NWB : PrinterCoreSetting
    {
        private int _selectedPaperSize;

        public BrotherQL820NWB(int SelectedPaperSize)
        {
            _selectedPaperSize = SelectedPaperSize;
        }

        /// <summary>
        /// Only the getter is overridden, and a new list is made on each read.
        /// </summary>
        public override List<int> AvaiablePaperWidth { get { return new List<int>() { 29, 62 }; } }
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
                return size;
            }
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
        }
        public override Thickness GetRequiredMargin
        {
            get
            {
                var size = new Thickness();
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
        }

        public override PageMediaSizeName PaperType
        {
            get => PageMediaSizeName.BusinessCard;
        }

        public override bool RequireCoordinatesSwap
        {
            get
            {
                switch (_selectedPaperSize)
                {
                    case 29: return false;
                }
                // Any size other than 29, including unlisted ones, asks for a coordinate swap.
                return true;
            }
        }

        protected override string GetTemplatePath()
        {
            var path = string.Empty;
            try
            {
                var resourceNameBrotherQL720NW_62mm = "MVVM.Print.BrotherQL720NW_62mm.lbx";

                 path = Path.GetTempPath();
                if (!path.EndsWith("\\")) path += '\\';

                // As in the other two-size class, 29 picks the 29 template and every other value
                // picks the 62 one.
                if (_selectedPaperSize == 29)
                {
                    resourceNameBrotherQL720NW_62mm = "MVVM.Print.BrotherQL720NW_29mm.lbx";
                    path += "29_QL.lbx";
                }
                else path += "62_QL.lbx";

                // The attribute helper runs on the target path before the FileStream opens it with
                // FileMode.Create, which replaces any earlier copy.
                using (Stream fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceNameBrotherQL720NW_62mm))
                {
                    FilePathTool.SetAttributeForFile(path);

                    using (FileStream toFileStream = new FileStream(path, FileMode.Create))
                    {
                        fileStream.CopyTo(toFileStream);
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors from any step are logged and swallowed, so the caller still gets a path.
                // That path may name a file that was never written, or be empty if the temp folder
                // lookup failed.
                Logger.LogError(ex);
            }


            return path;
        }
    }
}
