// Stand-in for ComponentFactory.Krypton.Toolkit (the Krypton WinForms toolkit, not served here).
// Each Krypton control derives from the WinForms control it mirrors, with the members the configurator sets;
// the palette members answer with the system colours.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum PaletteBackStyle { PanelAlternate, PanelClient, ControlClient, ButtonListItem, PanelRibbonTab }
    public enum PaletteState { Normal }
    public enum PaletteButtonStyle { Standalone }
    public enum PaletteRelativeAlign { Near, Center, Far }
    public enum LabelStyle { NormalControl, BoldControl, TitleControl, ToolTip }
    public enum TabBorderStyle { SlantOutsizeFar, RoundedOutsizeLarge, SquareEqualSmall }
    public enum TabStyle { OneNote, Dock, StandardProfile }
    public enum ButtonOrientation { FixedLeft, FixedTop }
    public enum VisualOrientation { Top, Bottom, Left, Right }
    public enum DataGridViewStyle { Mixed }
    public enum GridStyle { Sheet }
    public enum ButtonEnabled { Container, True, False }

    /// <summary>The palette in use: background colours per style.</summary>
    public class KryptonPalette
    {
        public Color GetBackColor1(PaletteBackStyle style, PaletteState state)
        {
            return style == PaletteBackStyle.ControlClient ? SystemColors.Window : SystemColors.Control;
        }
    }

    public enum PaletteModeManager { Office2010Black }

    /// <summary>The texts of the buttons of Krypton dialogs.</summary>
    public class GlobalStrings
    {
        public string Abort { get; set; } = "Abort";
        public string OK { get; set; } = "OK";
        public string Cancel { get; set; } = "Cancel";
        public string Retry { get; set; } = "Retry";
        public string Yes { get; set; } = "Yes";
        public string No { get; set; } = "No";
        public string Today { get; set; } = "Today";
    }

    /// <summary>The global palette (read statically by the configurator); an instance carries the palette mode and the dialog texts a meter window is given.</summary>
    public class KryptonManager
    {
        public static readonly KryptonPalette CurrentGlobalPalette = new KryptonPalette();
        public PaletteModeManager GlobalPaletteMode { get; set; }
        public GlobalStrings GlobalStrings { get; } = new GlobalStrings();
    }

    /// <summary>Text and image of a Krypton control, handed on to the WinForms control.</summary>
    public class ContentValues
    {
        private readonly Control owner;
        private readonly Action<Image> setImage;
        private Image image;

        internal ContentValues(Control owner, Action<Image> setImage)
        {
            this.owner = owner;
            this.setImage = setImage;
        }

        public string Text { get { return owner.Text; } set { owner.Text = value; } }

        public Image Image { get { return image; } set { image = value; setImage(value); } }
    }

    public class PaletteBack
    {
        public event EventHandler Changed;
        private Color color1 = Color.Empty;
        public Color Color1 { get { return color1; } set { color1 = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class PaletteContentText
    {
        public event EventHandler Changed;
        private Color color1 = Color.Empty;
        public Color Color1 { get { return color1; } set { color1 = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public PaletteRelativeAlign TextH { get; set; }
        public PaletteRelativeAlign TextV { get; set; }
    }

    public class PaletteContentImage
    {
        public PaletteRelativeAlign ImageH { get; set; }
    }

    public class PaletteContent
    {
        public PaletteContentText ShortText { get; } = new PaletteContentText();
        public PaletteContentImage Image { get; } = new PaletteContentImage();
    }

    public class PaletteTab
    {
        public PaletteBack Back { get; } = new PaletteBack();
        public PaletteContent Content { get; } = new PaletteContent();
    }

    public class KryptonForm : Form
    {
    }

    public class KryptonButton : Button
    {
        public KryptonButton()
        {
            Values = new ContentValues(this, img => { Image = img; ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; });
        }

        public ContentValues Values { get; }
    }

    public class KryptonLabel : Label
    {
        private LabelStyle labelStyle;

        public KryptonLabel()
        {
            AutoSize = true;
            Values = new ContentValues(this, img => { Image = img; ImageAlign = ContentAlignment.MiddleLeft; });
            StateCommon.ShortText.Changed += (s, e) => ForeColor = StateCommon.ShortText.Color1;
        }

        public ContentValues Values { get; }

        public PaletteContent StateCommon { get; } = new PaletteContent();

        public LabelStyle LabelStyle
        {
            get { return labelStyle; }
            set
            {
                labelStyle = value;
                if (value == LabelStyle.BoldControl || value == LabelStyle.TitleControl)
                    Font = new Font(Font, FontStyle.Bold);
            }
        }
    }

    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox()
        {
            AutoSize = true;
            Values = new ContentValues(this, img => Image = img);
        }

        public ContentValues Values { get; }

        public LabelStyle LabelStyle { get; set; }
    }

    public class KryptonRadioButton : RadioButton
    {
        public KryptonRadioButton()
        {
            AutoSize = true;
            Values = new ContentValues(this, img => { Image = img; TextImageRelation = TextImageRelation.ImageBeforeText; });
        }

        public ContentValues Values { get; }

        public LabelStyle LabelStyle { get; set; }
    }

    public class KryptonTextBox : TextBox
    {
    }

    public class KryptonNumericUpDown : NumericUpDown
    {
    }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonCheckedListBox : CheckedListBox
    {
    }

    public class DataGridViewStyles
    {
        public DataGridViewStyle Style { get; set; }
        public PaletteBackStyle StyleBackground { get; set; }
        public GridStyle StyleColumn { get; set; }
        public GridStyle StyleDataCells { get; set; }
        public GridStyle StyleRow { get; set; }
    }

    public class KryptonDataGridView : DataGridView
    {
        public KryptonDataGridView()
        {
            BackgroundColor = SystemColors.Window;
        }

        public DataGridViewStyles GridStyles { get; } = new DataGridViewStyles();
    }

    public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn
    {
    }

    /// <summary>A one-pixel line between parts of a layout.</summary>
    public class KryptonBorderEdge : Control
    {
        public Orientation Orientation { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Orientation == Orientation.Vertical)
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, 0, Height);
            else
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
        }
    }

    public static class KryptonMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }
    }
}
