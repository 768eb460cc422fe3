/*
 * Password prompt shown as a dialog. It displays the user's formatted phone number and collects
 * the password from the text box or the on-screen keypad. It closes with DialogResult.OK once the
 * password is non-empty, or with Cancel from the menu, after which callers read Pin. Localized
 * texts are applied on Load, and the keypad is repositioned on every Resize according to
 * orientation and VGA resolution.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;

using VVM.Exceptions;
using VVM.Oem;

namespace VVM
{
    public partial class Login : Form
    {
        #region Properties

        public string Pin
        {
            get { return txtPassword.Text; }
        }

        #endregion
        #region Constructor

        public Login()
        {
            // Must run first, because the controls used below are created there.
            InitializeComponent();

            this.BackColor = Utils.PrimaryColor;

            Load += new EventHandler(Login_Load);
            Resize += new EventHandler(Login_Resize);

            mnuLogin.Enabled = true;
            txtPassword.Focus();
        }

        #endregion

        #region Event Handlers

        private void Login_Load(object sender, EventArgs e)
        {
            this.Text = Properties.Resources.LoginTitle;

            lblPhone.Text = Utils.FormatPhoneNumber(UserState.Current.MobileDeviceNumber);

            lblPin.Text = Properties.Resources.LoginLabelPassword;
            lblDirections.Text = Properties.Resources.LoginDirections;
            mnuLogin.Text = Properties.Resources.LoginMenuLogin;
            mnuCancel.Text = Properties.Resources.LoginMenuCancel;
        }

        private void Login_Resize(object sender, EventArgs e)
        {
            DisplayMode mode = DisplayInfo.GetDisplayMode();

            lblPhone.Font = DisplayInfo.GetFont(mode, DisplayFont.XLarge, true);
            // The VGA coordinates are twice the others. For example, landscape non-VGA at width
            // 320 puts the keypad at x = (320 - 275) / 2 = 22, y = 106.
            if (mode == DisplayMode.Landscape)
                keyPad1.Location = DisplayInfo.IsVGA() ? new Point((this.ClientRectangle.Width - 550) / 2, 212) : new Point((this.ClientRectangle.Width - 275) / 2, 106);
            else
                keyPad1.Location = DisplayInfo.IsVGA() ? new Point(110, 270) : new Point(55, 106);
        }

        private void mnuLogin_Click(object sender, EventArgs e)
        {
            // An empty password leaves the dialog open.
            if (txtPassword.Text != "" || txtPassword.Text != string.Empty)
                DialogResult = DialogResult.OK;
        }

        private void mnuCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void Login_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees Enter even while the text box has focus.
            if (e.KeyCode == Keys.Enter && txtPassword.Text != string.Empty)
                DialogResult = DialogResult.OK;
        }

        private void keyPad1_KeyPressed(object sender, VVM.Controls.KeyPressedEventArgs e)
        {
            txtPassword.Text = txtPassword.Text + e.Key;
        }

        private void keyPad1_Clear(object sender, EventArgs e)
        {
            txtPassword.Text = string.Empty;
            txtPassword.Focus();
        }

        private void pnlLogin_GotFocus(object sender, EventArgs e)
        {
            // Focus that lands on the background panel is passed to the password box, so keypad
            // and key input keep going there.
            txtPassword.Focus();
        }

        #endregion
    }
}
