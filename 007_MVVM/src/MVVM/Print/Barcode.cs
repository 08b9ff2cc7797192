/*
 * Builds label pages for tree elements and sends them to a printer. Generate resolves the elements
 * to print: the node itself when its Type is 2, otherwise its child elements read from the
 * database. For each element that has details, it renders a Code 128 or QR image into a
 * BarcodeView on its own FixedPage of one FixedDocument. Print then rasterizes each page of that
 * document to a PNG-encoded temp file. It hands that file either to a raw-bitmap engine or to a
 * label template document, depending on the printer name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Database;
using Database.Controllers;

using Domain.Client;

using Helpers;

using MVVM.Interfaces;
using MVVM.Models;
using MVVM.Views;

using QRCoder;

using Spire.Barcode;

namespace MVVM.Print
{
	
	public class Barcode : PrintMain, ILabelBarcode
	{
		
		/// <summary>
		/// Reassigned for every element in Generate's loop, so after a call it refers to the last
		/// page built.
		/// </summary>
		private FixedPage page;
		
		private PageMediaSizeName paperType;
		
		/// <summary>
		/// Set only by QRGenerator; each call replaces the previous settings.
		/// </summary>
		private BarcodeSettings settings;

		
		public List<PrintQueue> PrintersList
		{
			get;
			private set;
		}

		
		public PageMediaSizeName PaperType
		{
			get
			{
				return paperType;
			}
			set
			{
				paperType = value;
			}
		}

		#region Printing

		/// <summary>
		/// Elements without any TreeDetails rows are skipped and get no page, so the result can
		/// hold fewer pages than elements, or none at all.
		/// </summary>
		public FixedDocument Generate(PrinterCoreSetting printerCoreSetting, PrintQueue SelectedPrinter, Tree node, bool barcode)
		{
			Tree[] array = null;
			if (node.Type != 2)
			{
				using (DatabaseConnection databaseConnection = new DatabaseConnection())
				{
					List<Tree> list = new List<Tree>();
					GetTreeChildElement(list, node, databaseConnection);
					array = list.ToArray();
				}
			}
			else
			{
				array = new Tree[1] { node };
			}

			FixedDocument fixedDocument = new FixedDocument();
			fixedDocument.Name = "TelbetorPATplus_label";
			PrintServer printServer = new PrintServer();
			// The ticket starts as a copy of the chosen printer's default and is forced to
			// landscape before any page is built.
			fixedDocument.PrintTicket = SelectedPrinter.DefaultPrintTicket;
			PrintTicket printTicket = fixedDocument.PrintTicket as PrintTicket;
			printTicket.PageOrientation = PageOrientation.Landscape;
			System.Windows.Size paperSize = printerCoreSetting.GetPaperSize;
			fixedDocument.DocumentPaginator.PageSize = paperSize;
			// Only the non-swapped branch uses this mode; the coordinate-swap branch always passes
			// "CoordinateSwap".
			string letterPrintMode = "Default";
			if (SelectedPrinter.FullName == "Brother PT-P750W")
			{
				letterPrintMode = "P750W";
			}

			using (DatabaseConnection databaseConnection2 = new DatabaseConnection())
			{
				for (int i = 0; i < array.Length; i++)
				{
					int treeElementID = array[i].Id;
					List<TreeDetails> list2 = databaseConnection2.DbClient.ClientControllerManager.TreeDetailsControllers.GetTreeDetails().Where((TreeDetails x) => x.TreeId == treeElementID).ToList();
					string serialNumber = "---";
					string deviceClass = "00";
					string subClass = "0";
					page = new FixedPage();
					page.Height = fixedDocument.DocumentPaginator.PageSize.Height;
					page.Width = fixedDocument.DocumentPaginator.PageSize.Width;
					page.MaxWidth = page.Width;
					page.MaxHeight = page.Height;
					PaperType = printerCoreSetting.PaperType;
					// Runs on every iteration with the same size, so the shared ticket ends with
					// the same media size however many pages there are.
					printTicket.PageMediaSize = new PageMediaSize(printerCoreSetting.PaperType, fixedDocument.DocumentPaginator.PageSize.Width,
						fixedDocument.DocumentPaginator.PageSize.Height);
					// The FixedPage created above is dropped here, before anything is added to the
					// document.
					if (list2.Count <= 0)
					{
						continue;
					}

					Tree treeById = databaseConnection2.DbClient.ClientControllerManager.TreeControllers.GetTreeById(treeElementID);
					// Computed for every element, though only the QR branch below uses it.
					string barCodeText = BarcodeCode.QRText(treeById, list2, databaseConnection2.DbClient.ClientControllerManager);
					Image bitmap = null;
					// When true, the element's ShortName becomes a Code 128 image at size 0.8;
					// otherwise the QR text is encoded as a QR image.
					if (barcode)
					{
						bitmap = BarCodeGenerator(treeById.ShortName, 0.8f);
					}
					else
					{
						bitmap = BarcodeCode.QRImage(barCodeText);
					}

					BitmapImage bitmapImage = null;
					MemoryStream memoryStream = new MemoryStream();
					// The image is passed through a JPEG in memory, and the stream is rewound so
					// the BitmapImage decoder reads it from the start at EndInit.
					bitmap.Save(memoryStream, ImageFormat.Jpeg);
					memoryStream.Seek(0L, SeekOrigin.Begin);
					bitmapImage = new BitmapImage();
					bitmapImage.BeginInit();
					bitmapImage.StreamSource = memoryStream;
					bitmapImage.EndInit();
					bitmap.Dispose();
					// An inset of 0 subtracted from every view dimension, so views match the page
					// size exactly.
					int num2 = 0;
					// Width and height are exchanged so that the view, once turned 90 degrees,
					// spans the page. For example, a 300x100 page gets a view 100 wide and 300
					// high, which spans 300 across after rotation.
					if (printerCoreSetting.RequireCoordinatesSwap)
					{
						BarcodeView barcodeView = new BarcodeView
						{
							PrintMode = "CoordinateSwap",
							MaxHeight = (printerCoreSetting.RequireCoordinatesSwap ? page.Width : page.Height) - num2,
							MaxWidth = (printerCoreSetting.RequireCoordinatesSwap ? page.Height : page.Width) - num2,
							Height = (printerCoreSetting.RequireCoordinatesSwap ? page.Width : page.Height) - num2,
							Width = (printerCoreSetting.RequireCoordinatesSwap ? page.Height : page.Width) - num2,
							DataContext = PrepareData(array[i], bitmapImage)
						};
						barcodeView.Margin = printerCoreSetting.GetRequiredMargin;
						page.Children.Add(barcodeView);
						barcodeView.RenderTransform = new RotateTransform(90.0);
					}
					else
					{
						BarcodeView barcodeView2 = new BarcodeView
						{
							PrintMode = letterPrintMode,
							MaxHeight = (printerCoreSetting.RequireCoordinatesSwap ? page.Width : page.Height) - num2,
							MaxWidth = (printerCoreSetting.RequireCoordinatesSwap ? page.Height : page.Width) - num2,
							Height = (printerCoreSetting.RequireCoordinatesSwap ? page.Width : page.Height) - num2,
							Width = (printerCoreSetting.RequireCoordinatesSwap ? page.Height : page.Width) - num2,
							DataContext = PrepareData(array[i], bitmapImage)
						};
						barcodeView2.Margin = printerCoreSetting.GetRequiredMargin;
						page.Children.Add(barcodeView2);
					}
					fixedDocument.Pages.Add(new PageContent
					{
						Child = page
					});
					printTicket.PageOrientation = PageOrientation.Landscape;
					bitmapImage = null;
					// Forces collection and finalization after each page, so the images from this
					// element are released before the next one is created.
					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.Collect();
				}

				return fixedDocument;
			}
		}

		#endregion

		#region Private Function

		/// <summary>
		/// Returns an anonymous object with LocationString, Code and Name for the BarcodeView to
		/// bind to. Each call opens its own database connection to resolve the location.
		/// </summary>
		private object PrepareData(Tree itemNode, BitmapImage code)
		{
			using (DatabaseConnection databaseConnection = new DatabaseConnection())
			{
				ClientControllerManager dbController = databaseConnection.DbClient.ClientControllerManager;
				var temp = new
				{
					LocationString = BarcodeCode.GetLocationOfDevice(itemNode.Id, dbController),
					Code = code,
					Name = itemNode.Name
				};
				return temp;
			}
		}

		#endregion

		#region Barcodes

		/// <summary>
		/// Generates a QR image with the library and copies it into a bitmap of the same size,
		/// shifted up 40 pixels. This removes the top 40 rows and leaves the bottom 40 rows
		/// unfilled. For example, a 200x240 source keeps its rows 40 to 239, drawn at 0 to 199.
		/// </summary>
		public Bitmap QRGenerator(string barCodeText, float size)
		{
			settings = new BarcodeSettings();
			settings.Type = BarCodeType.QRCode;
			settings.Data2D = barCodeText;
			settings.Data = barCodeText;
			settings.X = size;
			settings.Y = size;
			settings.ShowText = false;
			Image image = new BarCodeGenerator(settings).GenerateImage();
			Bitmap image2 = new Bitmap(image);
			if ((double)size < 0.6)
			{
				Rectangle rectangle = new Rectangle(0, 40, image.Width, image.Height);
				Bitmap bitmap = new Bitmap(rectangle.Width, rectangle.Height);
				Graphics.FromImage(bitmap)
					.DrawImage(image2, -rectangle.X, -rectangle.Y);
				return bitmap;
			}
			Rectangle rectangle2 = new Rectangle(0, 40, image.Width, image.Height);
			Bitmap bitmap2 = new Bitmap(rectangle2.Width, rectangle2.Height);
			Graphics.FromImage(bitmap2)
				.DrawImage(image2, -rectangle2.X, -rectangle2.Y);
			return bitmap2;
		}

		public Bitmap BarCodeGenerator(string barCodeText, float size)
		{
			return BarcodeCode.Code128(barCodeText, size);
		}

		#endregion

		#region Print methods

		/// <summary>
		/// Returns false in every case, including after a successful print; exceptions are written
		/// to the log instead of being thrown.
		/// </summary>
		public bool Print(FixedDocument document, PrinterCoreSetting printerCoreSetting, PrintLabelAndBarcodeModel printLabelAndBarcodeModel)
		{
			try
			{
				// A printer name containing this string selects the raw-bitmap engine; any other
				// printer, or none, uses the template path.
				if (printLabelAndBarcodeModel.SelectedPrinter != null && printLabelAndBarcodeModel.SelectedPrinter.Name.Contains("CG208"))
				{
					SATOEngine.RawDocument rawDocument = new SATOEngine.RawDocument(printLabelAndBarcodeModel.SelectedPrinter.Name);

					int num = 0;
					foreach (PageContent page in document.Pages)
					{
						// Uses the page's laid-out ActualWidth and ActualHeight at 96 DPI, so a
						// page with no layout yet yields a zero-sized bitmap.
						RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)page.Child.ActualWidth, (int)page.Child.ActualHeight, 96.0, 96.0, PixelFormats.Pbgra32);

						renderTargetBitmap.Render(page.Child);
						PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
						pngBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
						string text = Path.GetTempPath();
						// Makes sure a separator is present before the file name is appended.
						if (!text.EndsWith("\\"))
						{
							text += "\\";
						}

						// Files are named by page index, so each run overwrites the files from
						// earlier runs at the same index.
						text = text + num + "raw_page.bmp";
						FilePathTool.SetAttributeForFile(text);
						FileStream stream = new FileStream(text, FileMode.Create, FileAccess.ReadWrite);
						pngBitmapEncoder.Save(stream);
						stream.Dispose();
						rawDocument.BeginDocument();
						// Each page is sent as its own raw document, at offsets 0 and 35.
						rawDocument.SendBitMap(text, 0, 35);
						rawDocument.EndDocument();
						num++;
					}
				}
				else
				{
					string newFileName = string.Empty;
					newFileName = printerCoreSetting.TemplatePath;

					for (int i = 0; i < document.Pages.Count; i++)
					{
						// GetPage returns the page's visual and size, which feed the bitmap below.
						DocumentPage page = document.DocumentPaginator.GetPage(i);

						RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)page.Size.Width, (int)page.Size.Height, 96.0, 96.0, PixelFormats.Default);
						renderTargetBitmap.Render(page.Visual);
						PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
						pngBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
						string text = Path.GetTempPath();
						if (!text.EndsWith("\\"))
						{
							text += "\\";
						}

						// The added "2" keeps these files apart from those of the raw-engine path.
						text = text + i + "2raw_page.bmp";
						FilePathTool.SetAttributeForFile(text);
						FileStream stream = new FileStream(text, FileMode.Create, FileAccess.Write);
						pngBitmapEncoder.Save(stream);
						stream.Close();
						// The template at TemplatePath is opened again for each page. Its image
						// object is pointed at the temp file, and one copy is printed with the
						// auto-cut and quality options.
						bpac.Document document2 = new bpac.Document();
						document2.Open(newFileName);
						document2.GetObject("");
						((bpac.IObject)document2.GetObject("Obraz2")).SetData(0, text, 4);

						document2.StartPrint("", bpac.PrintOptionConstants.bpoAutoCut | bpac.PrintOptionConstants.bpoQuality);
						document2.PrintOut(1, bpac.PrintOptionConstants.bpoAutoCut | bpac.PrintOptionConstants.bpoQuality);
						document2.EndPrint();
						document2.Close();
					}
				}
			}
			catch (Exception e)
			{
				// Any failure on either path stops printing of the remaining pages and is logged
				// under the temp directory.
				Logger.WriteError(e, Path.GetTempPath(), true);
			}
			return false;
		}

		#endregion
	}
}
