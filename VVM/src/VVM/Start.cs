/*
 * Shows the user's voicemails as a list. On load it repeats the Login dialog until
 * UserState.Current.IsPinValid() passes, then checks the phone's call and connection state. It
 * fetches the message list from VoiceMailService and turns each message into a line of the
 * formatted sender and date. Errors of the four caught kinds are shown in a message box. After
 * that the list is still filled with whatever lines were built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Dalradex.WindowsMobile.Titanium;
using VVM.Exceptions;

namespace VVM
{
    /// <summary>
    /// The main window: the list of the user's voicemails.
    /// </summary>
    public class Start : TiVVMForm
    {
        private readonly TiList _list = new TiList();

        public Start()
        {
            this.Text = Properties.Resources.LoginTitle;
            this.BackColor = Utils.PrimaryColor;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this._list.Dock = DockStyle.Fill;
            this.Controls.Add(this._list);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            UserState.Initialize();
            while (!UserState.Current.IsPinValid())
            {
                using (Login login = new Login())
                {
                    // Any answer other than OK closes the form and returns before anything is
                    // fetched.
                    if (login.ShowDialog() != DialogResult.OK)
                    {
                        this.Close();
                        return;
                    }
                    UserState.Current.Pin = login.Pin;
                }
            }

            List<string> lines = new List<string>();
            try
            {
                if (State.PhoneCallTalking)
                    throw new LoginWhileOnPhoneCallException();
                if (!State.Connected)
                    throw new NoPinOrDataConnectionException();

                XmlDocument messages;
                using (VoiceMailService service = new VoiceMailService())
                    messages = service.GetList();
                // SetPin is reached only after GetList returns, so a fetch that throws leaves the
                // stored PIN unchanged.
                RegistryStore.SetPin(UserState.Current.Pin);

                foreach (XmlNode message in messages.SelectNodes("//VoiceMailList/message"))
                    lines.Add(Utils.FormatPhoneNumber(Utils.GetXmlString(message["from"])) + "  "
                        + Utils.GetDateString(Utils.ConvertToDateTime(Utils.GetXmlString(message["time"]))));
            }
            catch (Exception ex) when (ex is RequiredUpgradeException || ex is VoiceMailException
                || ex is DataConnectionException || ex is NoPinOrDataConnectionException)
            {
                MessageBox.Show(ex.Message, this.Text);
            }
            // This runs after a caught error too, so the list is then empty or holds the lines
            // built before the error.
            this._list.SetListAdapter(new StringAdapter(lines.ToArray()));
        }
    }
}
