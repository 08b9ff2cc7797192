/*
 * Sets up and runs the printing of this report and renders each page. Print uses the printer
 * dialog, PrintToPDF writes one PDF per selected tree element through the "Microsoft Print to PDF"
 * printer, and ShowPrintPreView opens a preview. All three attach Pdoc_PrintPage. That handler
 * draws the title block when the skip counters allow, then calls PrintInspection and requests
 * another page when it reports overflow. Progress across pages is kept in the skip counters and
 * flags of this class. The static PrintMain counters are reset at the end of every Print and
 * preview call and after every PDF file. DrawHeaderRow lays out device settings as a six-column
 * grid of label/value pairs.
 */
using Database;
using Database;
using DataTypes;
using DataTypes.Enums;
using Domain.Client;
using Domain.Settings;
using Helpers;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.ViewModels;
using MVVM.ViewModels;
using MVVM.WindowService;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace MVVM.Print
{
	public partial class PatRaport : PrintMain, IPrintRaport
	{

		#region positions
		/// <summary>
		/// Counts tree elements passed over for having no tests; CheckIfNextDeviceHaveTest
		/// increments it and never resets it, and Pdoc_PrintPage compares it with SizePrint.
		/// </summary>
		int numberOfSkipDevice = 0;

		int numberOfSkipTest = 0;

		int numberOfSkipImage = 0;

		bool skipHeader;

		/// <summary>
		/// Set by DrawVisualTask once its table has been drawn.
		/// </summary>
		bool skipVisualTest;

		bool skipVisualMeas;

		bool skipImage;

		/// <summary>
		/// When true, each page is painted white before drawing.
		/// </summary>
		bool clearPage;

		int SizePrint = 0;

		int numberOfSkipMeas = 0;

		System.Drawing.Printing.PrintDocument pdoc = null;

		private int margineRight;

		private PrintPreviewDialog dlg;

		/// <summary>
		/// True for printer and PDF jobs, false for preview; it decides whether Pdoc_PrintPage
		/// shifts the origin.
		/// </summary>
		private bool printAction;

		public PrintSettingExtension printSettingExtension { get; set; }

		/// <summary>
		/// Only PrintToPDF sets this, from the PDF printer's A4 entry; Pdoc_PrintPage assigns it to
		/// every page.
		/// </summary>
		private PaperSize sizeA4;

		private Setting _currentLanguge;
		#endregion

		/// <summary>
		/// Runs once per page; everything that must survive to the next page lives in fields, not
		/// locals.
		/// </summary>
		private void Pdoc_PrintPage(object sender, PrintPageEventArgs e)
		{
			e.PageSettings.PaperSize = sizeA4;
			// Calculo el dibujable incluyendo los margenes
			RectangleF margenesDibujo = e.MarginBounds;

			// El area imprimible real esta relacionada con el area de la hoja.
			RectangleF areaImprimible = e.PageSettings.PrintableArea;

			// Necesito llevar el cero de coordenadas a la márgen superior izquierdo
			if (!printAction)
			{
				// In preview the origin is moved by the printable-area offset; printer and PDF
				// jobs draw without this shift.
				e.Graphics.TranslateTransform(areaImprimible.X, areaImprimible.Y);
			}

			// Calculo el tamaño de la linea
			int sizeLine = (int)Math.Floor(pdoc.OriginAtMargins ? margenesDibujo.Width : e.PageSettings.Landscape ? areaImprimible.Height : areaImprimible.Width);
			// Width and height come from the margin bounds when OriginAtMargins is set, otherwise
			// from the printable area, with its sides swapped in landscape.
			float pageHeight = (int)Math.Floor(pdoc.OriginAtMargins ? margenesDibujo.Height : e.PageSettings.Landscape ? areaImprimible.Width : areaImprimible.Height);
			// Margenes
			int margineLeft = e.PageSettings.Margins.Left;
			int margineRight = e.PageSettings.Margins.Right;
			int margineTop = e.PageSettings.Margins.Top;
			int margineBottom = e.PageSettings.Margins.Bottom;
			int width = (int)sizeLine;
			int height = (int)pageHeight;
			this.margineRight = margineRight;
			// Height of one text line in FontSize, used as the vertical step throughout the
			// layout.
			float enter = e.Graphics.MeasureString("\n", FontSize).Height;

			// Headear
			float headerHightSpace = margineTop;




			// Right edge usable for content: the page width minus the right margin.
			int paperWidth = (int)width - (int)margineRight;
			Graphics graphics = e.Graphics;
			minimumSizeOfHedear = 20;

			if (clearPage)
			{
				e.Graphics.Clear(Color.White);
			}
			GC.Collect();
			GC.WaitForPendingFinalizers();
			printSettingExtensionReference = printSettingExtension;

			// The logo, report name and main array appear only while no measurements are being
			// skipped and SizePrint is at least the number of skipped devices.
			if (numberOfSkipMeas == 0 && SizePrint >= numberOfSkipDevice)
			{
				if (printTitle)
				{
					var logo = PrintLogo();
					if (logo != null)
					{
						graphics.DrawImage(PrintLogo(), DrawAtMiddlePage(margineLeft, margineRight, width, logo.Width, headerHightSpace));
						// Content below the logo starts after the logo height plus two blank
						// lines.
						headerHightSpace += logo.Height + (enter * 2);
					}

					PrintRaportName(ref graphics, SETTING_TYPES.PatRaportName, ref headerHightSpace, margineLeft, SETTING_TYPES.PatRaportName, paperWidth);
					headerHightSpace += 7;
					PrintMainArray(ref graphics, ref headerHightSpace, paperWidth, margineLeft, margineRight, enter);
					headerHightSpace += enter;
				}
			}
			// Reset to true after every page, so on later pages only the skip counters decide
			// whether the title block is drawn.
			printTitle = true;
			// The bottom limit passed on is the page height minus the bottom margin; a true result
			// means content remains for another page.
			if (PrintInspection(ref graphics, ref headerHightSpace, paperWidth, margineLeft, enter, height - margineBottom))
			{
				e.HasMorePages = true;
			}
			PrintDemo(ref graphics, e.PageBounds);
		}

		public void PreviewNextPage(object sender, EventArgs e)
		{
			// Requires dlg from ShowPrintPreView; it moves the preview to the following page.
			dlg.PrintPreviewControl.StartPage++;
		}




		/// <summary>
		/// The file-name rule is read once before the loop. The printer is matched by name in
		/// either capitalisation. Without that printer, only a warning is shown.
		/// </summary>
		public void PrintToPDF()
		{
			Setting setting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.PDFFileNameType);
			string printer = GetAllAvailablePrinters().FirstOrDefault(x => x.Contains("Microsoft Print To PDF") || x.Contains("Microsoft Print to PDF"));
			if (printer != null)
			{
				using (var dialog = new FolderBrowserDialog())
				{
					dialog.Description = (Resource.SelectTheFolderToExportThePDFFile);
					if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						printSettingExtensionReference = printSettingExtension;
						if (Convert.ToBoolean(DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.IsCatalogContainingPDFOpen).Value))
						{
							// When the setting is on, the chosen folder is opened before the files
							// are written.
							System.Diagnostics.Process.Start(dialog.SelectedPath);
						}
						System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
						Tree[] tree = GetTreeDevice();
						using (DatabaseConnection dbCon = new DatabaseConnection())
						{
							// The selected elements are expanded with their children through a
							// connection that is disposed right after.
							tree = GetTreeChildElement(tree, dbCon);
						}
						for (int i = 0; i < tree.Length; i++)
						{
							printSettingExtension.TreeSelected = tree[i];
							pdoc = new System.Drawing.Printing.PrintDocument();
							PrinterSettings ps = new PrinterSettings() { PrinterName = printer, PrintToFile = true };

							printAction = true;
							PaperSource pSource = new PaperSource();
							pSource.RawKind = (int)PaperSourceKind.Manual;
							string path = "";
							// "ID" names the file after the short name. "Name" appends the loop
							// index, so equal names give separate files. Any other value leaves
							// the path empty.
							switch (setting.Value)
							{
								case "ID":
									path = System.IO.Path.Combine(dialog.SelectedPath, IllegalCharactersTool.ReplaceIllegalCharacter(tree[i].ShortName, "_") + ".pdf");
									break;
								case "Name":
									path = System.IO.Path.Combine(dialog.SelectedPath, IllegalCharactersTool.ReplaceIllegalCharacter(tree[i].Name, "_") + "_" + i + ".pdf");
									break;
							}

							// StandardPrintController prints without the status dialog of the
							// default Windows Forms controller.
							PrintController printController = new StandardPrintController();
							pdoc.PrintController = printController;

							ps.PrintFileName = path;
							ps.PrintToFile = true;
							pdoc.PrinterSettings = ps;
							pdoc.PrintPage += Pdoc_PrintPage;
							if (PageSettings != null)
							{
								pdoc.DefaultPageSettings = PageSettings;
							}
							pdoc.DefaultPageSettings = PageSettings;
							pdoc.DefaultPageSettings.PaperSource = (PaperSource)ps.DefaultPageSettings.PaperSource;
							var sizes = ps.PaperSizes.Cast<PaperSize>();
							// The A4 size from the PDF printer's list is applied to both the
							// printer defaults and the document; when none exists the page size is
							// left as is.
							sizeA4 = sizes.FirstOrDefault(size => size.Kind == PaperKind.A4);
							if (sizeA4 != null)
							{
								pdoc.PrinterSettings.DefaultPageSettings.PaperSize = sizeA4;
								pdoc.DefaultPageSettings.PaperSize = sizeA4;
							}
							pdoc.Print();

							// After each file the report number and filter are saved, and the
							// shared counters are reset so the next element starts from the same
							// values.
							SaveRaportNumber(SETTING_TYPES.NumberPatRaport);
							SaveSettingFilter();
							PrintMain.correctNumber = 0;
							PrintMain.currentRaportNumber = 1;
						}
					}
				}
			}
			else
			{
				MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Warning, Resource.MicrosoftPrintToPDFWasNotDetected, MESSAGE_POPUP_TYPES.Ok);
				messagePopupWindow.ShowDialog();
			}
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		public bool Print()
		{
			pdoc = new System.Drawing.Printing.PrintDocument();
			PrinterSettings ps = new PrinterSettings();
			PrintDialog dlgSettings = new PrintDialog();
			dlgSettings.Document = pdoc;
			// Nothing is printed or saved unless the dialog returns OK. The counters are still
			// reset, and the method returns false in every case.
			if (dlgSettings.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{

				printAction = true;

				PaperSource pSource = new PaperSource();
				pSource.RawKind = (int)PaperSourceKind.Manual;
				ps = dlgSettings.PrinterSettings;
				pdoc.PrinterSettings = ps;
				pdoc.PrintPage += Pdoc_PrintPage;
				if (PageSettings != null)
				{
					pdoc.DefaultPageSettings = PageSettings;
				}
				pdoc.DefaultPageSettings = PageSettings;

				pdoc.DefaultPageSettings.PaperSource = (PaperSource)ps.DefaultPageSettings.PaperSource;
				pdoc.Print();

				SaveRaportNumber(SETTING_TYPES.NumberPatRaport);
				SaveSettingFilter();
			}
			PrintMain.correctNumber = 0;
			PrintMain.currentRaportNumber = 1;
			return false;
		}

		public bool ShowPrintPreView()
		{
			// Any installed printer is enough for preview; the method returns true only when none
			// is found, after the warning.
			if (GetAllAvailablePrinters().FirstOrDefault() != null)
			{
				printAction = false;
				pdoc = new System.Drawing.Printing.PrintDocument();
				pdoc.PrintPage += Pdoc_PrintPage;
				if (PageSettings != null)
				{
					pdoc.DefaultPageSettings = PageSettings;
				}
				dlg = new PrintPreviewDialog();
				pdoc.PrintController = new StandardPrintController();
				dlg.Document = pdoc;
				var sizeScreen = Screen.PrimaryScreen.WorkingArea.Size;
				// The preview takes half the screen width and is placed a third of the way across;
				// the first button of its toolbar is hidden.
				dlg.DesktopBounds = new System.Drawing.Rectangle(0, -150, sizeScreen.Width / 2, sizeScreen.Height + 200);
				((dlg.Controls[1] as ToolStrip).Items[0] as ToolStripButton).Visible = false;

				dlg.Dock = DockStyle.Right;
				dlg.ShowInTaskbar = false;
				dlg.ShowIcon = false;
				dlg.ShowIcon = false;
				dlg.SetDesktopLocation(sizeScreen.Width / 3, 0);
				dlg.TopLevel = true;


				// Rendering happens inside this modal call through Pdoc_PrintPage, so the counters
				// are reset only after the dialog closes.
				dlg.ShowDialog();

				PrintMain.correctNumber = 0;
				PrintMain.currentRaportNumber = 1;
				return false;
			}
			else
			{
				MessagePopupWindow messagePopupWindow = new MessagePopupWindow(Resource.Warning, Resource.MicrosoftPrintToPDFWasNotDetected, MESSAGE_POPUP_TYPES.Ok);
				messagePopupWindow.ShowDialog();
				return true;
			}
		}

		protected override bool PrintInspection(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight)
		{
			// The base result is not used; only PrintHeaderArray decides whether another page is
			// needed.
			base.PrintInspection(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight);
			if (PrintHeaderArray(ref graphics, ref height, pageWidth, margineLeft, enter, pageHeight, cultureInfo))
			{
				return true;
			}

			return false;
		}

		#region skippedClientElements

		/// <summary>
		/// Starting at index, each element without tests adds to numberOfSkipDevice, and the search
		/// continues at the next index. Both branches return, so the loop body runs at most once
		/// per call. For [empty, tested] with index 0, the counter becomes 1 and the call at index
		/// 1 returns true. It returns false once the counter reaches the array length or index
		/// passes the end.
		/// </summary>
		private bool CheckIfNextDeviceHaveTest(Tree[] device, int index, DatabaseConnection dbCon)
		{
			for (int i = index; i < device.Length; i++)
			{
				Test[] test = GetTreeElementTest(device[i], dbCon);
				if (test == null || test.Length == 0)
				{
					if (device.Length <= numberOfSkipDevice)
					{
						return false;
					}
					numberOfSkipDevice++;
					return CheckIfNextDeviceHaveTest(device, index + 1, dbCon);
				}
				else
				{
					return true;
				}
			}
			if (device.Length > index)
			{
				return true;
			}
			return false;
		}
		#endregion

		private bool CheckIfEndOfPageOnSummary(float height, float pageHight, float bottomBargim)
		{
			// The page is full when the current height plus the bottom margin reaches the page
			// height.
			if (height + bottomBargim >= pageHight)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Each row holds three label/value pairs in six equal columns. The remainder of the
		/// integer division widens the value cell that ends a row; for 751 units of space that
		/// gives width 125 and rest 1.
		/// </summary>
		public bool DrawHeaderRow(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, Domain.Client.TreeDetails[] treeDetails, string cultureInfo)
		{
			UpdateContentInSetting(printSettingExtension.Settings);

			float currentHeight = height;
			float tmpHeight = height;
			int width = (pageWidth - margineLeft) / 6;
			int restWidth = (int)pageWidth - margineLeft - width * 6;
			int tmpMargineLeft = margineLeft;
			graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));



			//schip not needed option
			int nextList = 3;
			bool isDoneAnything = false;
			for (int i = 0; i < printSettingExtension.Settings.Count; i++)
			{
				// Meter, inspector and approval settings are never drawn in this grid.
				if (printSettingExtension.Settings[i].Key == "MeterPrintSetting"
						|| printSettingExtension.Settings[i].Key == "DateOfNextCalibrationPrintSetting"
						|| printSettingExtension.Settings[i].Key == "InspectorPrintSetting"
					|| printSettingExtension.Settings[i].Key == "InspectorPermissionNumberPrintSetting"
					|| printSettingExtension.Settings[i].Key == "InspectorPermissionsTermOfValidityPrintSetting"
					|| printSettingExtension.Settings[i].Key == "InspectorEmailPrintSetting"
					|| printSettingExtension.Settings[i].Key == "InspectorPhoneNumberPrintSetting"
					|| printSettingExtension.Settings[i].Key == "InspectorStampPrintSetting"
					|| printSettingExtension.Settings[i].Key == "Approved"
					)
					continue;
				isDoneAnything = false;
				var details = CheckIfDrawHeader(treeDetails, printSettingExtension.Settings[i]);


				//Drawing 6 elements in one row, and change to nex row
				if (details == null)
				{
					nextList++;
					continue;
				}
				DrawColumnInRow(ref graphics, details.Item1, height, enter, width, ref tmpHeight, tmpMargineLeft, false);

					tmpMargineLeft += width;
					// A "Date" value is parsed with the given culture and reprinted in
					// Constants.DateFormat; text that cannot be parsed is replaced by the current
					// time.
					if (details.Item1 == "Date")
					{
						DateTime dateTime = DateTime.Now;
						try
						{
							dateTime = DateTime.Parse(details.Item2, new CultureInfo(cultureInfo));
						}
						catch (FormatException)
						{
							dateTime = DateTime.Now;
						}
						if (nextList == i + 1)//the last element
						{
							DrawColumnInRow(ref graphics, dateTime.ToString(Constants.DateFormat), height, enter, width + restWidth, ref tmpHeight, tmpMargineLeft, false);
						}
						else
						{
							DrawColumnInRow(ref graphics, dateTime.ToString(Constants.DateFormat), height, enter, width, ref tmpHeight, tmpMargineLeft, false);
						}
					}
					else
					{
						if (nextList == i + 1)//the last element
						{
							DrawColumnInRow(ref graphics, details.Item2, height, enter, width + restWidth, ref tmpHeight, tmpMargineLeft, false);
						}
						else
						{
							DrawColumnInRow(ref graphics, details.Item2, height, enter, width, ref tmpHeight, tmpMargineLeft, false);
						}
					}

					tmpMargineLeft += width;

					// The last setting also closes the row, even if it is partly filled.
					if (nextList == i + 1 || printSettingExtension.Settings.Count - 1 == i)
					{
						nextList += 3;

						height = tmpHeight;
						graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
						tmpMargineLeft = margineLeft;
						isDoneAnything = true;
					}
			}
			height = tmpHeight;
			// If the last drawn setting did not close a row, its bottom line is drawn here.
			if (!isDoneAnything)
			{
				graphics.DrawLine(pen, new PointF(margineLeft, height), new PointF(pageWidth, height));
			}
			tmpMargineLeft = margineLeft;
			// Seven vertical lines, at the six column starts and the right edge, run from the grid
			// top to its bottom.
			DrawVerticalLine(ref graphics, currentHeight, tmpMargineLeft, height, false);

			tmpMargineLeft += width;
			DrawVerticalLine(ref graphics, currentHeight, tmpMargineLeft, height, false);

			tmpMargineLeft += width;
			DrawVerticalLine(ref graphics, currentHeight, tmpMargineLeft, height, false);

			tmpMargineLeft += width;
			DrawVerticalLine(ref graphics, currentHeight, tmpMargineLeft, height, false);

			tmpMargineLeft += width;
			DrawVerticalLine(ref graphics, currentHeight, tmpMargineLeft, height, false);

			tmpMargineLeft += width;
			DrawVerticalLine(ref graphics, currentHeight, tmpMargineLeft, height, false);

			tmpMargineLeft += width;
			DrawVerticalLine(ref graphics, currentHeight, pageWidth, height, false);
			height = tmpHeight;

			height += enter;
			// Set so later pages know the header grid is done; the return value says whether the
			// page is full.
			skipHeader = true;
			if (CheckIfEndOfPage(height, pageHeight))
			{
				return true;
			}
			return false;
		}

		public void UpdateContentInSetting(List<CustomControls.CheckBoxExtended> settings)
		{
			// Keys without an entry keep their existing Content.
			var knownStrings = new Dictionary<string, string>
			{
				{ "ShortName", Resource.ID },
				{ "Name", Resource.Name },
				{ "SerialNumber", Resource.SerialNumber },
				{ "Manufacturer", Resource.Manufacturer },
				{ "Model", Resource.Model },
				{ "MadeYear", Resource.YearOfManufacture },
				{ "DeviceClass", Resource.Class },
				{ "TestInterval", Resource.Cycle },
				{ "NominalI", Resource.NominalIWithUnit },
				{ "NominalV", Resource.VoltageWithUnit },
				{ "NominalP", Resource.PowerWithUnit },
				{ "Description", Resource.Description },
				{ "Custom1", Resource.Description1 },
				{ "Custom2", Resource.Description2 },
				{ "Custom3", Resource.Description3 },
				{ "AutoTestMethod", Resource.Autoprocedure },
				{ "Attachments", Resource.Attachments }
			};

			foreach (var setting in settings)
			{
				if (knownStrings.TryGetValue(setting.Key, out string content))
				{
					setting.Content = content;
				}
			}
		}
		/// <summary>
		/// Draws one framed full-width cell holding text and moves height below it; it always
		/// returns false.
		/// </summary>
		private bool DrawTitle(ref Graphics graphics, ref float height, int pageWidth, int margineLeft, float enter, float pageHeight, string text)
		{
			float currentHeight = height;

			graphics.DrawLine(pen, new PointF((float)margineLeft, height), new PointF(pageWidth, height));
			DrawMainStringInRectangle(ref graphics, text, margineLeft, ref height, pageWidth - margineRight, enter, false, FillColor, false);
			graphics.DrawLine(pen, new PointF((float)margineLeft, height), new PointF(pageWidth, height));


			DrawVerticalLine(ref graphics, currentHeight, margineLeft, height, false);
			DrawVerticalLine(ref graphics, currentHeight, pageWidth, height, false);


			return false;
		}
	}
}
