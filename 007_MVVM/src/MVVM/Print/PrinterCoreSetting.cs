/*
 * Holds the print settings for one printer setup: the available paper widths, the media size, the
 * paper size, the required margins, the orientation, and whether coordinates must be swapped.
 * Every member is virtual, so a subclass can supply its own values. The template path is read
 * through an overridable method.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Printing;
using System.Printing.IndexedProperties;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Windows;
using Newtonsoft.Json.Linq;
using Spire.Barcode;
using System.Windows.Interop;
using System.Windows.Forms;
using WF = System.Windows.Forms;
using MessageBox = MVVM.WindowService.MessagePopupWindow;
using SATOEngine;
using System.Printing.Interop;

using DataTypes;
using Domain;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.Windows.Xps.Serialization;

namespace MVVM.Print
{
    public class PrinterCoreSetting
    {
        public virtual List<int> AvaiablePaperWidth { get; set; }

        public virtual PageMediaSizeName PaperType { get; set; }

        public virtual Size GetPaperSize { get; set; }

        public virtual Thickness GetRequiredMargin { get; set; }

        public virtual bool RequireCoordinatesSwap { get; set; }
        public virtual System.Printing.PageOrientation DocumentOrientation { get; set; }

        protected virtual string GetTemplatePath()
        {
            return string.Empty;
        }
        /// <summary>
        /// This is evaluated again on every read and never cached, so a subclass override of
        /// GetTemplatePath always decides the value.
        /// </summary>
        public string TemplatePath => GetTemplatePath();
    }
}
