using MVVM.CustomControls;
using System;

namespace MVVM.Interfaces
{
    /// <summary>A report the print window drives (PatRaport, PATRaport2, SummaryRaport, DetailRaport, GeneralRaport).</summary>
    public interface IPrintRaport
    {
        PrintSettingExtension printSettingExtension { get; set; }
        bool ShowPrintPreView();
        bool Print();
        void PrintToPDF();
        bool PageSetting();
        void PreviewNextPage(object sender, EventArgs e);
    }
}
