/*
 * Fixed settings overriding PrinterCoreSetting: one available paper width of 50, landscape
 * orientation, a 305 by 180 page, margins of 20 left and 10 top, and no coordinate swap.
 */
using MVVM.Print;
using System.Collections.Generic;
using System.Printing;
using System.Windows;

namespace MVVM.CustomControls
{
    public class SATOCG208 : PrinterCoreSetting
    {
        public SATOCG208()
        {
            AvaiablePaperWidth = new List<int>() { 50 };
        }

        public override PageOrientation DocumentOrientation => PageOrientation.Landscape;

        public override Size            GetPaperSize => new Size(305, 180);

        public override Thickness       GetRequiredMargin => new Thickness(20, 10, 0, 0);

        public override bool            RequireCoordinatesSwap => false;

    }
}
