/*
 * Draws a device-details table and a logo with System.Drawing and sends the report to a printer
 * chosen in a dialog, to a preview window, or to the Print to PDF printer as one file per tree.
 * Which fields appear is set by the CheckBoxExtended entries in printSettingExtension.Settings:
 * IsChecked and GetSettings pick the enabled keys, GetLang gives their labels, GetSettingsValue
 * gives their values, and DrawRowInTable lays out two key/value pairs per row. Each output path
 * builds a new PrintDocument wired to Pdoc_PrintPage and sets printAction before printing. Print
 * and the PDF export then store the report number and filter, and all three paths reset the static
 * PrintMain counters for the next run.
 */
using Database;
using DataTypes.Enums;
using Domain.Client;
using Domain;
using Domain;
using Helpers;
using Domain.Settings;
using LangDictionary.Properties;
using MVVM.CustomControls;
using MVVM.Interfaces;
using MVVM.ViewModels;
using MVVM.WindowService;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using Brushes = System.Drawing.Brushes;
using Image = System.Drawing.Image;
using PageSettings = System.Drawing.Printing.PageSettings;
using PaperSize = System.Drawing.Printing.PaperSize;

namespace MVVM.Print {
	internal partial class PATRaport2 : PrintMain, IPrintRaport {
        private bool printTitle = true;
        private string cultureInfo = string.Empty;

		/// <summary>
		/// Collects the enabled device fields in a fixed order and draws them two per row, each row
		/// holding label, value, label, value. Example: five enabled fields give rows (1,2), (3,4)
		/// and (5, empty). A Date key takes its value from GetDeviceDetailValue instead of
		/// GetSettingsValue.
		/// </summary>
		private void DrawDeviceInfoTable(ref Graphics graphics, ref float startHeight, int pageWidth, int margineLeft, float enter, TreeDetails[] treeDetails) {
			// Four equal columns share the printable width, using integer division. Example:
			// pageWidth 827 with margins of 50 gives 727 / 4 = 181.
			int columnWidth = (pageWidth - margineLeft - margineRight) / 4;

			List<CheckBoxExtended> temp = new List<CheckBoxExtended>();

			// The order of these checks sets the order of the fields on the page.
			if (IsChecked("Manufacturer")) {
				temp.Add(GetSettings("Manufacturer"));
			}
			if (IsChecked("Model")) {
				temp.Add(GetSettings("Model"));
			}
			if (IsChecked("SerialNumber")) {
				temp.Add(GetSettings("SerialNumber"));
			}
			if (IsChecked("MadeYear")) {
				temp.Add(GetSettings("MadeYear"));
			}
			if (IsChecked("NominalI")) {
				temp.Add(GetSettings("NominalI"));
			}
			if (IsChecked("NominalV")) {
				temp.Add(GetSettings("NominalV"));
			}
			if (IsChecked("NominalP")) {
				temp.Add(GetSettings("NominalP"));
			}
			if (IsChecked("Description")) {
				temp.Add(GetSettings("Description"));
			}
			if (IsChecked("Custom1")) {
				temp.Add(GetSettings("Custom1"));
			}
			if (IsChecked("Custom2")) {
				temp.Add(GetSettings("Custom2"));
			}
			if (IsChecked("Custom3")) {
				temp.Add(GetSettings("Custom3"));
			}
			if (IsChecked("TestInterval")) {
				temp.Add(GetSettings("TestInterval"));
			}


			CheckBoxExtended check1 = null;
			CheckBoxExtended check2 = null;
			for (int i = 0; i < temp.Count; i++) {
				var tempValue = temp.ElementAt(i);
				TREE_DETAILS_DEVICE_TYPES type = (TREE_DETAILS_DEVICE_TYPES)(-1);
				// Only keys that parse as TREE_DETAILS_DEVICE_TYPES join a pair. Other keys are
				// passed over without taking a slot.
				if (Enum.TryParse(tempValue.Key, out type)) {
					if (check1 == null) {
						check1 = tempValue;
						// An odd field at the end of the list is drawn alone, with empty strings
						// for the second label and value.
						if (i == temp.Count - 1) {
							DrawRowInTable(ref graphics, ref startHeight, margineLeft, enter, columnWidth, pageWidth, GetLang(GetEnum(check1.Key)), GetEnum(check1.Key) == TREE_DETAILS_DEVICE_TYPES.Date ? GetDeviceDetailValue("Date", treeDetails) : GetSettingsValue(GetEnum(check1.Key), treeDetails), "", "");
						}
					} else if (check2 == null) {
						check2 = tempValue;
						// Once a second field is found, the full row is drawn and both slots are
						// cleared so the next pair can start.
						DrawRowInTable(ref graphics, ref startHeight, margineLeft, enter, columnWidth, pageWidth, GetLang(GetEnum(check1.Key)), GetEnum(check1.Key) == TREE_DETAILS_DEVICE_TYPES.Date ? GetDeviceDetailValue("Date", treeDetails) : GetSettingsValue(GetEnum(check1.Key), treeDetails), GetLang(GetEnum(check2.Key)), GetEnum(check2.Key) == TREE_DETAILS_DEVICE_TYPES.Date ? GetDeviceDetailValue("Date", treeDetails) : GetSettingsValue(GetEnum(check2.Key), treeDetails));
						check1 = null;
						check2 = null;
					}
				}
			}
		}

        /// <summary>
        /// Returns the value of -1 as a sentinel when the string is not a member name. GetLang maps
        /// that sentinel to an empty label.
        /// </summary>
        private TREE_DETAILS_DEVICE_TYPES GetEnum(string type) {
			TREE_DETAILS_DEVICE_TYPES ret = (TREE_DETAILS_DEVICE_TYPES)(-1);
			if (!Enum.TryParse(type, out ret)) {
				ret = (TREE_DETAILS_DEVICE_TYPES)(-1);
			}
			return ret;
		}

		/// <summary>
		/// Maps each device field to its localized label. Any other value gives an empty string.
		/// </summary>
		private string GetLang(TREE_DETAILS_DEVICE_TYPES type) {
			switch (type) {
				case TREE_DETAILS_DEVICE_TYPES.Manufacturer:
					return Resource.Manufacturer;
				case TREE_DETAILS_DEVICE_TYPES.Model:
					return Resource.Model;
				case TREE_DETAILS_DEVICE_TYPES.SerialNumber:
					return Resource.SerialNumber;
				case TREE_DETAILS_DEVICE_TYPES.MadeYear:
					return Resource.YearOfManufacture;
				case TREE_DETAILS_DEVICE_TYPES.NominalI:
					return Resource.NominalIWithUnit;
				case TREE_DETAILS_DEVICE_TYPES.NominalV:
					return Resource.VoltageWithUnit;
				case TREE_DETAILS_DEVICE_TYPES.NominalP:
					return Resource.PowerWithUnit;
				case TREE_DETAILS_DEVICE_TYPES.Custom1:
					return Resource.Description1;
				case TREE_DETAILS_DEVICE_TYPES.Custom2:
					return Resource.Description2;
				case TREE_DETAILS_DEVICE_TYPES.Custom3:
					return Resource.Description3;
				case TREE_DETAILS_DEVICE_TYPES.TestInterval:
					return Resource.Cycle;
				case TREE_DETAILS_DEVICE_TYPES.Date:
					return Resource.Date;
				case TREE_DETAILS_DEVICE_TYPES.Description:
					return Resource.Description;
				default:
					return "";
			}
		}

		/// <summary>
		/// Returns the first setting whose Key matches. If none matches, it returns a new empty
		/// CheckBoxExtended rather than null.
		/// </summary>
		private CheckBoxExtended GetSettings(string type) {
			foreach (CheckBoxExtended item in printSettingExtension.Settings) {
				if (item.Key == type) {
					return item;
				}
			}
			return new CheckBoxExtended();
		}

		/// <summary>
		/// Finds the first tree detail whose Key equals the enum name. Its value is returned only
		/// if it is non-empty and its setting is checked. Otherwise, or when no detail matches, an
		/// empty string is returned.
		/// </summary>
		private string GetSettingsValue(TREE_DETAILS_DEVICE_TYPES type, TreeDetails[] treeDetails) {
			for (int i = 0; i < treeDetails.Length; i++) {
				TreeDetails? item = treeDetails[i];
				if (item.Key == type.ToString()) {
					if (!string.IsNullOrEmpty(item.Value) && IsChecked(item.Key)) {
						return item.Value;
					}
					return "";
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// The first setting with a matching key decides. A key with no setting counts as
		/// unchecked.
		/// </summary>
		private bool IsChecked(string type) {
			foreach (CheckBoxExtended item in printSettingExtension.Settings) {
				if (item.Key == type) {
					return item.IsChecked;
				}
			}
			return false;
		}

		/// <summary>
		/// Draws one four-column row: the key columns 0 and 2 get a light gray background, and the
		/// value columns are 1 and 3. drawHeight is passed by ref to each column call, and its
		/// final value sets the row's bottom edge.
		/// </summary>
		private void DrawRowInTable(ref Graphics graphics, ref float startHeight, int margineLeft, float enter, int columnWidth, int pageWidth, string firstKey, string firstValue, string secondKey, string secondValue) {

			float rowStartCursor = margineLeft;
			float firstDrawHeight = 0;
			float drawHeight = 0;
			firstDrawHeight = startHeight;
			drawHeight = startHeight;

			//First value
			rowStartCursor += columnWidth;
			// The values are drawn before the keys so that drawHeight already covers them when the
			// gray key backgrounds are sized from it.
			DrawColumnInRow(ref graphics, firstValue, startHeight, enter, columnWidth, ref drawHeight, rowStartCursor);



			//Second value
			rowStartCursor += columnWidth;
			rowStartCursor += columnWidth;
			DrawColumnInRow(ref graphics, secondValue, startHeight, enter, columnWidth, ref drawHeight, rowStartCursor);
			rowStartCursor += columnWidth;

			// The backgrounds are filled before the keys are drawn, so the key text lands on top
			// of the gray instead of under it.
			graphics.FillRectangle(Brushes.LightGray, new RectangleF(margineLeft, firstDrawHeight, columnWidth, drawHeight - firstDrawHeight));
			graphics.FillRectangle(Brushes.LightGray, new RectangleF(margineLeft + 2 * columnWidth, firstDrawHeight, columnWidth, drawHeight - firstDrawHeight));

			rowStartCursor = margineLeft;
			//First key
			DrawColumnInRow(ref graphics, firstKey, startHeight, enter, columnWidth, ref drawHeight, rowStartCursor);

			//Second key
			rowStartCursor += 2 * columnWidth;
			DrawColumnInRow(ref graphics, secondKey, startHeight, enter, columnWidth, ref drawHeight, rowStartCursor);

			// Moves the caller's cursor to the bottom of this row, so the next row starts below
			// it.
			startHeight = drawHeight;
			graphics.DrawLine(pen, new PointF(margineLeft, drawHeight), new PointF(pageWidth - margineRight, drawHeight));


			rowStartCursor = margineLeft;
			DrawVerticalLine(ref graphics, firstDrawHeight, rowStartCursor, startHeight);
			rowStartCursor += columnWidth;
			DrawVerticalLine(ref graphics, firstDrawHeight, rowStartCursor, startHeight);
			rowStartCursor += columnWidth;
			DrawVerticalLine(ref graphics, firstDrawHeight, rowStartCursor, startHeight);
			rowStartCursor += columnWidth;
			DrawVerticalLine(ref graphics, firstDrawHeight, rowStartCursor, startHeight);
			// The right border uses the page edge rather than the cursor because integer division
			// can leave a gap. With columns of 181 starting at 50, the cursor ends at 774 while
			// the edge is at 777.
			DrawVerticalLine(ref graphics, firstDrawHeight, pageWidth - margineRight, startHeight);

		}

		/// <summary>
		/// Returns a 128x128 logo only when the PrintLogoOnRaport setting is true. The SignPhoto
		/// image is used first, with the Image setting as a fallback, and is decoded from base64
		/// into a bitmap.
		/// </summary>
		protected override System.Drawing.Image PrintLogo() {
			try {
				Setting? pdfSetting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.SignPhoto);
				if (pdfSetting == null) {
					pdfSetting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.Image);
				}
				Setting? saveSetting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.PrintLogoOnRaport);

				// A missing or false PrintLogoOnRaport setting, or no stored image, gives null,
				// which means no logo.
				if (saveSetting != null && Convert.ToBoolean(saveSetting.Value) && pdfSetting != null) {
					Image128x128 img128 = new Image128x128(128, 128);
					return img128.ImageResize(new System.Drawing.Bitmap(img128.ConvertImageToBitMapImage(Convert.FromBase64String(pdfSetting.Value)).StreamSource));
				}
				return null;
			} catch (Exception e) {
				// Failures such as a bad base64 string, or a setting value that Convert.ToBoolean
				// rejects, are logged and also give null.
				Logger.LogError(e);
				return null;
			}
		}

		#region PrintToPDF

		#region PUBLIC

		/// <summary>
		/// Exports each selected tree, together with its child elements, to its own PDF file in a
		/// folder the user picks. A warning is shown if no Print to PDF printer exists.
		/// </summary>
		public void PrintToPDF() {
			Setting savePathSetting = DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.PDFFileNameType);


			// Contains is case-sensitive, so both spellings of the printer name are checked.
			var printerName = GetAllAvailablePrinters().FirstOrDefault(x => x.Contains("Microsoft Print To PDF")
																			|| x.Contains("Microsoft Print to PDF"));

			if (printerName != null) {
				using (FolderBrowserDialog fbd = new FolderBrowserDialog()) {
					fbd.Description = Resource.SelectTheFolderToExportThePDFFile;
					// Show the FolderBrowserDialog.  
					if (fbd.ShowDialog() == DialogResult.OK) {

						printSettingExtensionReference = printSettingExtension;
						
						// When this setting is true, the target folder is opened in the shell
						// before the files are written.
						if (Convert.ToBoolean(DatabaseConnection.DbSettings.SettingsControllerManager.SettingControllers.GetSettingByType(SETTING_TYPES.IsCatalogContainingPDFOpen).Value)) {
							System.Diagnostics.Process.Start(fbd.SelectedPath);
						}
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

						// The selected trees are expanded with their child elements inside a
						// single database connection, which is disposed before printing starts.
						Domain.Client.Tree[] previewTrees = GetTreeDevice();
						using (DatabaseConnection db = new DatabaseConnection()) {
							previewTrees = GetTreeChildElement(previewTrees, db);
						}

						for (int i = 0; i < previewTrees.Length; i++) {
							// Each pass points printSettingExtension.TreeSelected at one tree
							// before printing it to its own file.
							printSettingExtension.TreeSelected = previewTrees[i];
							pdoc = new PrintDocument();

							PrinterSettings ps = new PrinterSettings {
								PrinterName = printerName,
								PrintToFile = true
							};

							printAction = true;
							PaperSource paperSource = new PaperSource();
							paperSource.RawKind = (int)PaperSourceKind.Manual;

							string fileName = "";
							// For "ID" the file name is the tree's ShortName. For "Name" it is the
							// tree's Name plus its index, so two trees with the same name at
							// indexes 0 and 3 give Name_0.pdf and Name_3.pdf. Both names pass
							// through ReplaceIllegalCharacter with "_" as the replacement.
							switch (savePathSetting.Value) {
								case "ID":
									fileName = System.IO.Path.Combine(fbd.SelectedPath, IllegalCharactersTool.ReplaceIllegalCharacter(previewTrees[i].ShortName, "_") + ".pdf");
									break;
								case "Name":
									fileName = System.IO.Path.Combine(fbd.SelectedPath, IllegalCharactersTool.ReplaceIllegalCharacter(previewTrees[i].Name, "_") + "_" + i.ToString() + ".pdf");
									break;
							}

							// StandardPrintController prints without the progress dialog that the
							// default controller shows.
							PrintController printController = new StandardPrintController();
							pdoc.PrintController = printController;
							ps.PrintFileName = fileName;
							ps.PrintToFile = true;
							//Set destinaton printer to PDF
							pdoc.PrinterSettings = ps;
							//set actuall print
							pdoc.PrintPage += Pdoc_PrintPage;

							if (PageSettings != null) {
								pdoc.DefaultPageSettings = PageSettings;
							}
							pdoc.DefaultPageSettings = PageSettings;
							pdoc.DefaultPageSettings.PaperSource = ps.DefaultPageSettings.PaperSource;

							IEnumerable<PaperSize> paperSizes = ps.PaperSizes.Cast<PaperSize>();
							// A4 is used when the PDF printer lists it. Otherwise the paper size
							// from PageSettings stays.
							sizeA4 = paperSizes.FirstOrDefault<PaperSize>(size => size.Kind == PaperKind.A4);
							if (sizeA4 != null) {
								pdoc.PrinterSettings.DefaultPageSettings.PaperSize = sizeA4;
								pdoc.DefaultPageSettings.PaperSize = sizeA4;
							}

							pdoc.Print();

							// The report number and the filter are saved after each file, and the
							// counters are reset so every file starts its numbering fresh.
							SaveRaportNumber(SETTING_TYPES.NumberPatRaport);
							SaveSettingFilter();
							PrintMain.correctNumber = 0;
							PrintMain.currentRaportNumber = 1;
						}
					}
				}
			} else {
				MessagePopupWindow popup = new MessagePopupWindow(Resource.Warning, Resource.MicrosoftPrintToPDFWasNotDetected, MESSAGE_POPUP_TYPES.Ok);
				popup.ShowDialog();
			}
			// Restores the cursor on every path, including when the dialog is cancelled or no
			// printer is found.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		#endregion

		#endregion PrintToPDF

		#region Print

		#region PUBLIC

		/// <summary>
		/// Returns false after the preview closes. Returns true, after showing a warning, when no
		/// printer is installed at all.
		/// </summary>
		public bool ShowPrintPreView() {

			var printerName = GetAllAvailablePrinters().FirstOrDefault();
			if (printerName != null) {
				printAction = false;
				pdoc = new PrintDocument();
				//set actuall print
				pdoc.PrintPage += Pdoc_PrintPage;
				if (PageSettings != null) {
					pdoc.DefaultPageSettings = PageSettings;
				}
				dlg = new PrintPreviewDialog();

				pdoc.PrintController = new StandardPrintController();

				dlg.Document = pdoc;
				Size size = Screen.PrimaryScreen.WorkingArea.Size;
				dlg.DesktopBounds = new System.Drawing.Rectangle(0, -150, size.Width / 2, size.Height + 200);
				// Hides the first item on the preview dialog's toolbar.
				ToolStripButton test = (ToolStripButton)((ToolStrip)dlg.Controls[1]).Items[0];
				test.Visible = false;
				dlg.Dock = DockStyle.Right;
				dlg.ShowInTaskbar = false;
				dlg.ShowIcon = false;

				dlg.ShowIcon = false;
				// Places the preview at one third of the screen width, with a width of half the
				// working area.
				dlg.SetDesktopLocation(size.Width / 3, 0);
				dlg.TopLevel = true;
				dlg.ShowDialog();
				PrintMain.correctNumber = 0;
				PrintMain.currentRaportNumber = 1;
				return false;
			} else {
				MVVM.WindowService.MessagePopupWindow popup = new MVVM.WindowService.MessagePopupWindow(Resource.Warning, Resource.MicrosoftPrintToPDFWasNotDetected, DataTypes.Enums.MESSAGE_POPUP_TYPES.Ok);
				popup.ShowDialog();
			}
			return true;
		}

		/// <summary>
		/// Prints to the printer chosen in the standard print dialog. The report number and filter
		/// are saved only when the dialog returns OK, and the method always returns false.
		/// </summary>
		public bool Print() {
			pdoc = new PrintDocument();
			PrinterSettings ps = new PrinterSettings();

			System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog();
			printDialog.Document = pdoc;


			if (printDialog.ShowDialog() == DialogResult.OK) {
				printAction = true;
				PaperSource paperSource = new PaperSource();
				paperSource.RawKind = (int)PaperSourceKind.Manual;
				ps = printDialog.PrinterSettings;
				pdoc.PrinterSettings = ps;
				pdoc.PrintPage += Pdoc_PrintPage;

				if (PageSettings != null) {
					pdoc.DefaultPageSettings = PageSettings;
				}
				pdoc.DefaultPageSettings = PageSettings;
				pdoc.DefaultPageSettings.PaperSource = ps.DefaultPageSettings.PaperSource;

				pdoc.Print();
				SaveRaportNumber(SETTING_TYPES.NumberPatRaport);
				SaveSettingFilter();
			}
			// The counters are reset even when the dialog is cancelled.
			PrintMain.correctNumber = 0;
			PrintMain.currentRaportNumber = 1;
			return false;
		}

		#endregion PUBLIC

		#endregion Print

		/// <summary>
		/// Returns the label and value for one header field, or null when nothing is to be drawn.
		/// </summary>
		private Tuple<string, string> CheckIfDrawHeader(TreeDetails[] treeDetails, CheckBoxExtended check) {
			for (int i = 0; i < treeDetails.Length; i++) {
				// For Name and ShortName, the method returns during the first pass of the loop.
				// The tree is therefore loaded by the TreeId of the first detail, through a new
				// database connection.
				if (check.Key == "Name" || check.Key == "ShortName") {
					if (!check.IsChecked) {
						return null;
					}

					Tree? temp = null;
					using (DatabaseConnection db = new DatabaseConnection()) {
						temp = db.DbClient.ClientControllerManager.TreeControllers.GetTreeById(treeDetails[i].TreeId);
					}

					if (check.Key == "Name") {
						return new Tuple<string, string>(check.Content, temp.Name);
					} else {
						return new Tuple<string, string>(check.Content, temp.ShortName);
					}
				} else {
					// For other keys, the first detail whose key parses to the setting's Typ
					// supplies the value, provided the setting is checked.
					if(check.Typ == EnumTools.TryParseEnum<TREE_DETAILS_DEVICE_TYPES>(treeDetails[i].Key)) {
						if (!check.IsChecked) {
							return null;
						}
						return new Tuple<string, string>(check.Content, treeDetails[i].Value);
					}
				}
				
			}
			// With no matching detail, a checked setting that is not ignored falls back to its own
			// Value, with null becoming an empty string.
			if (check.IsChecked && !check.Ignore) {
				return new Tuple<string, string>(check.Content, check.Value != null ? check.Value : "");
			}
			return null;
		}
	}
}
