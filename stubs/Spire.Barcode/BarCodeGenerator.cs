// Replacement for the commercial Spire.Barcode library (BarcodeSettings, BarCodeType, BarCodeGenerator):
// the codes are encoded by ZXing.Net and drawn here with the module size the settings give.
using System;
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace Spire.Barcode
{
	/// <summary>
	/// Only Code128 and QRCode exist in this stub, while Spire.Barcode's BarCodeType lists many
	/// more symbologies.
	/// </summary>
	public enum BarCodeType
	{
		Code128,
		QRCode
	}

	public class BarcodeSettings
	{
		public BarCodeType Type { get; set; } = BarCodeType.Code128;
		public string Data { get; set; } = string.Empty;
		public string Data2D { get; set; } = string.Empty;
		/// <summary>Width of the narrowest bar (module), in millimetres.</summary>
		public float X { get; set; } = 1f;
		/// <summary>Height of a 2D module, in millimetres.</summary>
		public float Y { get; set; } = 1f;
		/// <summary>Height of the bars of a linear code, in millimetres.</summary>
		public float BarHeight { get; set; } = 15f;
		public bool ShowText { get; set; } = true;
		public bool ShowTextOnBottom { get; set; } = true;
	}

	public class BarCodeGenerator
	{
		private const float Dpi = 96f;
		private readonly BarcodeSettings settings;

		public BarCodeGenerator(BarcodeSettings settings)
		{
			this.settings = settings;
		}

		public Image GenerateImage()
		{
			bool qr = settings.Type == BarCodeType.QRCode;
			string data = qr && !string.IsNullOrEmpty(settings.Data2D) ? settings.Data2D : settings.Data;
			BitMatrix matrix = new MultiFormatWriter().encode(data, qr ? BarcodeFormat.QR_CODE : BarcodeFormat.CODE_128, 0, 0,
				new EncodingOptions { Margin = qr ? 4 : 10 }.Hints);
			int moduleWidth = ToPixels(settings.X);
			int moduleHeight = qr ? ToPixels(settings.Y) : Math.Max(1, (int)Math.Round(settings.BarHeight * Dpi / 25.4f));
			int rows = qr ? matrix.Height : 1;
			Font font = settings.ShowText ? new Font("Arial", 10f) : null;
			int textHeight = font != null ? font.Height + 2 : 0;
			var bitmap = new Bitmap(matrix.Width * moduleWidth, rows * moduleHeight + textHeight);
			int barsTop = font != null && !settings.ShowTextOnBottom ? textHeight : 0;
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				for (int y = 0; y < rows; y++)
					for (int x = 0; x < matrix.Width; x++)
						if (matrix[x, qr ? y : 0])
							graphics.FillRectangle(Brushes.Black, x * moduleWidth, barsTop + y * moduleHeight, moduleWidth, moduleHeight);
				if (font != null)
				{
					float textTop = settings.ShowTextOnBottom ? rows * moduleHeight : 0;
					var format = new StringFormat { Alignment = StringAlignment.Center };
					graphics.DrawString(settings.Data, font, Brushes.Black, new RectangleF(0, textTop, bitmap.Width, textHeight), format);
					font.Dispose();
				}
			}
			return bitmap;
		}

		private static int ToPixels(float millimetres)
		{
			return Math.Max(1, (int)Math.Round(millimetres * Dpi / 25.4f));
		}
	}
}
