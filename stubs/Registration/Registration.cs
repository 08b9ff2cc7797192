// Stand-in for the maker's licence check (the global Registration class and MVVM.Registration that PAT Analyze calls).
// The maker's licence server cannot be had: this stand-in refuses every key, so nothing passes the check and the
// program stays in demo mode (IsDemo true, "DEMO" printed on reports and labels).
using System;
using System.Drawing;
using System.Windows.Forms;

public static class Registration
{
    private const string Demo = "DEMO";

    public static uint AppId { get; private set; }
    public static string Language { get; private set; } = "EN";
    public static bool IsDemo { get; private set; } = true;

    /// <summary>Owner of the licence; in demo mode "DEMO".</summary>
    public static string UserName => Demo;
    public static string PhoneNumber => string.Empty;
    public static string Mail => string.Empty;
    public static string Address => string.Empty;

    public static void Initialise(uint appId, bool silent, string language)
    {
        AppId = appId;
        Language = language;
    }

    /// <summary>Checks a licence key with the licence server: the stand-in refuses it.</summary>
    public static bool CheckRegisterData(string key)
    {
        IsDemo = true;
        return false;
    }

    /// <summary>True while the program runs in demo mode (always, here).</summary>
    public static bool CheckRegistration()
    {
        return IsDemo;
    }

    public static string GetFullInfo()
    {
        return IsDemo ? Demo : UserName;
    }

    /// <summary>The key entry window: a key typed in is checked, and refused.</summary>
    public static void ShowRegistrationForm()
    {
        using (var form = new Form { Text = "Registration", Width = 420, Height = 160, StartPosition = FormStartPosition.CenterScreen,
                                     FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false })
        {
            var keyBox = new TextBox { Left = 12, Top = 15, Width = 380 };
            var info = new Label { Left = 12, Top = 45, Width = 380, Text = Demo };
            var check = new Button { Left = 236, Top = 75, Width = 75, Text = "OK" };
            var close = new Button { Left = 317, Top = 75, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            check.Click += (s, e) =>
            {
                info.ForeColor = Color.DarkRed;
                info.Text = CheckRegisterData(keyBox.Text) ? GetFullInfo() : "The key was refused: " + Demo;
            };
            form.Controls.AddRange(new Control[] { keyBox, info, check, close });
            form.CancelButton = close;
            form.ShowDialog();
        }
    }
}

namespace MVVM
{
    /// <summary>The licence data the reports and labels print (same state as the global Registration).</summary>
    public static class Registration
    {
        public static bool IsDemo => global::Registration.IsDemo;
        public static string UserName => global::Registration.UserName;
        public static string PhoneNumber => global::Registration.PhoneNumber;
        public static string Mail => global::Registration.Mail;
        public static string Address => global::Registration.Address;

        public static string GetFullInfo()
        {
            return global::Registration.GetFullInfo();
        }
    }
}
