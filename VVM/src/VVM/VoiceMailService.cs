using System;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using VVM.Exceptions;
using VVM.Oem;
using System.Reflection;

namespace VVM
{
    /// <summary>
    /// Summary description for VoiceMailService.
    /// </summary>
    public  class VoiceMailService : IDisposable
    {
        #region Class Variables
        /// <summary>
        /// Static, so every VoiceMailService instance shares one cookie. Any response with a
        /// non-empty sessionCookie header overwrites it. The login fallbacks copy it into
        /// UserState.Current.SessionKey, and if the header was absent they copy the previous value.
        /// </summary>
        private static string _sessionCookie;
        private string _messageLength;
        private string _messageDuration;
        private string _messageFormat;
        private string _ver;
        private bool _mandatory;
        private string _upgradeURL = string.Empty;
        /// <summary>
        /// The endpoint is read once, when the instance is created. Later changes to
        /// DebugState.WebServiceEndPoint affect only new instances.
        /// </summary>
        private string _url = DebugState.WebServiceEndPoint;
        #endregion
        #region Constructor
        /// <summary>
        /// Sets up the web service connection.
        /// </summary>
        public VoiceMailService()
        {
        }
	    #endregion
        #region Properties
        /// <summary>
        /// Last update to SessionCookie
        /// </summary>
        public string SessionCookie
        {
            get { return _sessionCookie; }
        }
        public string MessageLength
        {
            get { return _messageLength; }
        }
        public string MessageDuration
        {
            get { return _messageDuration; }
        }
        public string MessageFormat
        {
            get { return _messageFormat; }
        }
        public static string AssemblyVersion
        {
            get
            {
                Version ver = Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format("{0}.{1}.{2}", ver.Major.ToString(), ver.Minor.ToString(), ver.Build.ToString());
            }
        }
        /// <summary>
        /// Returns the version number of the latest client available on the server
        /// </summary>
        public string Ver
        {
            get { return _ver; }
            set { _ver = value; }
        }
        /// <summary>
        /// Will be TRUE if the current version is required
        /// </summary>
        public bool Mandatory
        {
            get { return _mandatory; }
            set { _mandatory = value; }
        }
        /// <summary>
        /// Returns the download URL for the latest client
        /// </summary>
        public string UpgradeURL
        {
            get { return _upgradeURL; }
            set { _upgradeURL = value; }
        }
        #endregion
        #region Web Service Methods
        /// <summary>
        /// Retrieves the list of voice messages along with the session key
        /// </summary>
        /// <returns>XmlDoument object containg the server response</returns>
        public XmlDocument GetList()
        {
            XmlDocument _ret;
            XmlDocument _xml;
            UserState _current = UserState.Current;

            try
            {
                // A missing session key throws into this method's own catch. No session and an
                // expired session therefore take the same full-login path.
                if (string.IsNullOrEmpty(_current.SessionKey))
                {
                    throw new SessionExpiredException();
                }
                _xml = BuildRequestXml("VVM_GetList", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, "", "", "", "", "");
                _ret = GetResponse(_xml);
                // CheckVersion runs after the response because GetResponse has just refreshed _ver
                // and _mandatory. RequiredUpgradeException is not caught here and reaches the
                // caller.
                CheckVersion();
            }
            catch (SessionExpiredException ex)
            {
                //try login, get list pt1
                _xml = BuildRequestXml("VVM_CheckPin", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", "", "", "", "", "");
                // VVM_CheckPin is sent with an empty session key, so the request carries no SMS
                // element.
                _ret = GetResponse(_xml);
                CheckVersion();
                // The login response must contain VoiceMailList/newLoc. Without it,
                // SelectSingleNode returns null and this line throws NullReferenceException.
                UserState.Current.Location = _ret.SelectSingleNode("//VoiceMailList/newLoc").InnerText;
                // _sessionCookie was set from this response's header by PostXMLTransaction.
                UserState.Current.SessionKey = _sessionCookie;
            }

            
            return _ret;
        }

        /// <summary>
        /// Checks the version of a localy installed client against the version
        /// of the latest client available on the server
        /// </summary>
        private void CheckVersion()
        {
            // Until some response has carried a VER header, no version check is made and the
            // upgrade flags are left as they were.
            if (!string.IsNullOrEmpty(_ver))
            {
                if (!string.IsNullOrEmpty(_upgradeURL))
                {
                    //update the Upgrade URL if one was provided
                    DebugState.UpgradeUrl = _upgradeURL;
                }
                // Version throws on a malformed header value, for example an empty component as in
                // "2..1".
                Version serverVersion = new Version(_ver);
                Version currentVersion = new Version(AssemblyVersion);
                // A required upgrade throws before OptionalUpgradeAvailable is assigned, so the
                // flag keeps its previous value in that case. Server "2.1.36" against client
                // "2.1.35" is greater. Equal or lower versions never throw.
                if ((serverVersion > currentVersion) && _mandatory)
                {
                    throw new RequiredUpgradeException();
                }
                DebugState.OptionalUpgradeAvailable = (serverVersion > currentVersion);
            }
        }

        /// <summary>
        /// Retrieves the requested message datafile
        /// </summary>
        /// <param name="MID">Message ID for which the message datafile is required</param>
        /// <returns>Stream containg the message datafile</returns>
        public byte[] GetMessage(string MID)
        {
            byte[] _ret = null;
            UserState _current = UserState.Current;

            try
            {

                if (string.IsNullOrEmpty(_current.SessionKey))
                {
                    throw new SessionExpiredException();
                }

                //Begin by assuming that the caller has a session key
                XmlDocument _xml = BuildRequestXml("VVM_GetMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, MID, "", "", _current.MessageFormat, "");

                // The body is raw message data, not XML. Errors arrive in the errorCode header and
                // are not checked by validation.
                _ret = PostXMLTransactionBytes(_url, _xml);
            }
            catch (SessionExpiredException ex)
            {
                //Couldn't retrieve message. Perform a complete new login

                XmlDocument _xml = BuildRequestXml("VVM_LoginGetMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", MID, "", "", _current.MessageFormat, "");

                // The combined login-and-fetch request sends an empty session key, and its
                // response header supplies the new one.
                _ret = PostXMLTransactionBytes(_url, _xml);
                UserState.Current.SessionKey = _sessionCookie;
            }
            
            return _ret;
        }
        /// <summary>
        /// Commit the save flag to the server
        /// </summary>
        /// <param name="MID">Message ID to be committed</param>
        public  void SaveMessage(string MID)
        {
            UserState _current = UserState.Current;

            try
            {
                if (string.IsNullOrEmpty(_current.SessionKey))
                {
                    throw new SessionExpiredException();
                }
                // The five-argument overload takes number, PIN, location, source, session key and
                // format from UserState.Current.
                XmlDocument _xml = BuildRequestXml("VVM_SaveMessage", MID, "", "", "");
                // The save result body is discarded. Errors surface only as exceptions from
                // GetResponse.
                GetResponse(_xml);
            }
            catch (SessionExpiredException ex)
            {
                //try login, save message, get manage and get list pt 2
                XmlDocument _xml = BuildRequestXml("VVM_LoginSaveMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", MID, "", "", "", "");
                // The combined login-and-save request replaces the session key from the response
                // header.
                GetResponse(_xml);
                UserState.Current.SessionKey = _sessionCookie;
            }
        }

        /// <summary>
        /// Commit the delete flag to the server
        /// </summary>
        /// <param name="MID">Message ID to be committed</param>
        /// <returns>XmlDoument object containg the server response</returns>
        public  XmlDocument DeleteMessage(string MID)
        {
            XmlDocument _ret;
            UserState _current = UserState.Current;

            try
            {
                if (string.IsNullOrEmpty(_current.SessionKey))
                {
                    throw new SessionExpiredException();
                }
                XmlDocument _xml = BuildRequestXml("VVM_DeleteMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, MID, "", "", "", "");
                _ret = GetResponse(_xml);
            }
            catch (SessionExpiredException ex)
            {
                //Perform a complete new login on failure
                XmlDocument _xml = BuildRequestXml("VVM_LoginDeleteMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", MID, "", "", "", "");

                // The combined login-and-delete request replaces the session key from the response
                // header.
                _ret = GetResponse(_xml);
                UserState.Current.SessionKey = _sessionCookie;
            }
            
            return _ret;
        }
        
        /// <summary>
        /// Commit changes to the message's envelope
        /// </summary>
        /// <param name="MID">Message ID to be committed</param>
        /// <returns>XmlDoument object containg the server response</returns>
        public  XmlDocument UpdateMessage(string MID)
        {
            XmlDocument _ret;
            UserState _current = UserState.Current;

            try
            {
                if (string.IsNullOrEmpty(_current.SessionKey))
                {
                    throw new SessionExpiredException();
                }
                XmlDocument _xml = BuildRequestXml("VVM_UpdateMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, MID, "", "", "", "");
                _ret = GetResponse(_xml);
            }
            catch (SessionExpiredException ex)
            {
                //Perform a complete new login on failure
                XmlDocument _xml = BuildRequestXml("VVM_LoginUpdateMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", MID, "", "", "", "");
                // This fallback response is returned as-is, and the session key in UserState is
                // not updated here.
                _ret = GetResponse(_xml);
            }
            return _ret;
        }
        
        /// <summary>
        /// Deposit a voice message
        /// </summary>
        /// <param name="destination">destination phone number</param>
        /// <param name="DATA">Base64 string containing voice message datafile</param>
        /// <returns>XmlDoument object containg the server response</returns>
        public  XmlDocument DepositMessage(string destination, string DATA)
        {
            XmlDocument _ret;
            UserState _current = UserState.Current;

            try
            {
                if (string.IsNullOrEmpty(_current.SessionKey))
                {
                    throw new SessionExpiredException();
                }
                // The session key travels in the SMS element. DATA is expected to be Base64 text
                // and is placed in the XML as-is.
                XmlDocument _xml = BuildRequestXml("VVM_DepositMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, "", destination, DATA, _current.MessageFormat, "");

                _ret = GetResponse(_xml);
            }
            catch (SessionExpiredException ex)
            {
                //Do the full login
                XmlDocument _xml = BuildRequestXml("VVM_LoginDepositMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", "", destination, DATA, _current.MessageFormat, "");
                // The login-deposit variant sends no session key and carries the full message data
                // again.
                _ret = GetResponse(_xml);
            }
            return _ret;
        }

        /// <summary>
        /// Deposit a voice message
        /// </summary>
        /// <param name="destination">destination phone number or list of numbers</param>
        /// <param name="DATA">Base64 string containing voice message datafile</param>
        /// <param name="urgency">YES for urgent message, NO for normal</param>
        /// <param name="privacy">YES for private, NO for public</param>
        /// <returns>XmlDoument object containg the server response</returns>
        public XmlDocument DepositMessage(string destination, string DATA, string urgency, string privacy)
        {
            XmlDocument _ret;
            UserState _current = UserState.Current;

            try
            {
                // This overload also sends urgency and privacy through BuildRequestXml_Deposit.
                if (string.IsNullOrEmpty(_current.SessionKey)) { throw new SessionExpiredException(); }

                XmlDocument _xml = BuildRequestXml_Deposit("VVM_DepositMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, "", destination, DATA, _current.MessageFormat, "", urgency, privacy);
                _ret = GetResponse(_xml);
                
            }
            catch (SessionExpiredException)
            {
                //Do the full login      
                XmlDocument _xml = BuildRequestXml_Deposit("VVM_LoginDepositMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", "", destination, DATA, _current.MessageFormat, "", urgency, privacy);
                _ret = GetResponse(_xml);
            }
            return _ret;
        }

        /// <summary>
        /// Forward a voice message
        /// </summary>
        /// <param name="MID">Message ID to be forwarded</param>
        /// <param name="destination">destination phone number</param>
        /// <returns>XmlDoument object containg the server response</returns>
        public  XmlDocument ForwardMessage(string MID, string destination, string DATA)
        {
            XmlDocument _ret;
            UserState _current = UserState.Current;

            try
            {
                if (string.IsNullOrEmpty(_current.SessionKey))
                {
                    throw new SessionExpiredException();
                }
                XmlDocument _xml = BuildRequestXml("VVM_ForwardMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, MID, destination, DATA, _current.MessageFormat, "");

                _ret = GetResponse(_xml);
            }
            catch (SessionExpiredException ex)
            {
                //Do the full login
                XmlDocument _xml = BuildRequestXml("VVM_LoginForwardMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", MID, destination, DATA, _current.MessageFormat, "");
                _ret = GetResponse(_xml);
            }
            return _ret;
        }

        public XmlDocument ForwardMessage(string MID, string destination, string DATA, string urgency, string privacy)
        {
            XmlDocument _ret;
            UserState _current = UserState.Current;

            try
            {
                if (string.IsNullOrEmpty(_current.SessionKey)) { throw new SessionExpiredException(); }

                XmlDocument _xml = BuildRequestXml_Deposit("VVM_ForwardMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, MID, destination, DATA, _current.MessageFormat, "",urgency,privacy);
                _ret = GetResponse(_xml);
            }
            catch (SessionExpiredException ex)
            {
                //Do the full login
                XmlDocument _xml = BuildRequestXml_Deposit("VVM_LoginForwardMessage", _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, "", MID, destination, DATA, _current.MessageFormat, "", urgency, privacy);
                _ret = GetResponse(_xml);
            }
            return _ret;
        }
        /// <summary>
        /// Send a notification request
        /// </summary>
        public  XmlDocument Notification(string MDN, string LOC, string SRC, string VEND)
        {
            // Notification is the only request that sends vend. It sends no PIN or session key and
            // never falls back to a login.
            XmlDocument _xml = BuildRequestXml("VVM_Notification", MDN, "", LOC, SRC, "", "", "", "", "", VEND);

            return GetResponse(_xml);
        }

        #endregion
        #region Helper methods
        /// <summary>
        /// Uses the helper method to get a response document and handle any errors.
        /// </summary>
        /// <param name="x">Request Document</param>
        /// <returns>Response Object</returns>
        private XmlDocument GetResponse(XmlDocument x)
        {
            // Errors surface as exceptions from PostXMLTransaction, and any non-null result has
            // passed validation.
            return PostXMLTransaction(_url, x);
        }
        /// <summary>
        /// Build a new xml document containing the passed data as the request document to go to the test server
        /// </summary>
        /// <param name="PROC">Value for the PROC element</param>
        /// <param name="MID">Value for the MID element</param>
        /// <param name="DEST">Value for the destination element</param>
        /// <param name="DATA">Value for the DATA element</param>
        /// <returns>An XmlDocument containing the request</returns>
        private static XmlDocument BuildRequestXml(string PROC, string MID, string DEST, string DATA, string VEND)
        {
            UserState _current = UserState.Current;

            // The session key comes from UserState. If it is empty, the SMS element is omitted.
            return BuildRequestXml(PROC, _current.MobileDeviceNumber, _current.Pin, _current.Location, _current.DeviceSource, _current.SessionKey, MID, DEST, DATA, _current.MessageFormat, VEND);
            
        }

        private static XmlDocument BuildRequestXml(string PROC, string MDN, string PIN, string LOC, string SRC, string SMS, string MID, string DEST, string DATA, string FORMAT, string VEND)
        {
            // Only PROC is logged. The PIN and message data never reach the log here.
            Logger.WriteLine("proc={0}", PROC);
            XmlDocument _xml = new XmlDocument();
            //build the whole document in code
            XmlElement _req = _xml.CreateElement("vvmRequest");
            _xml.AppendChild(_req);
            // PROC element is mandatory
            XmlElement _proc = _xml.CreateElement("PROC");
            // PROC is always sent, even when empty. Every other field below is left out when it is
            // null or empty.
            _proc.InnerText = PROC;
            _req.AppendChild(_proc);
            // only include MDN if it is not empty
            if (!string.IsNullOrEmpty(MDN))
            {
                XmlElement _mdn = _xml.CreateElement("MDN");
                _mdn.InnerText = MDN;
                _req.AppendChild(_mdn);
            }
            // only include PIN if it is not empty
            if (!string.IsNullOrEmpty(PIN))
            {
                XmlElement _pin = _xml.CreateElement("PIN");
                _pin.InnerText = PIN;
                _req.AppendChild(_pin);
            }
            //only include LOC if it is not empty
            if (!string.IsNullOrEmpty(LOC))
            {
                XmlElement _loc = _xml.CreateElement("LOC");
                _loc.InnerText = LOC;
                _req.AppendChild(_loc);
            }
            // only include SMS if it is not empty
            if (!string.IsNullOrEmpty(SMS))
            {
                XmlElement _sms = _xml.CreateElement("SMS");
                _sms.InnerText = SMS;
                _req.AppendChild(_sms);
            }
            // only include DEST if it is not empty
            if (!string.IsNullOrEmpty(DEST))
            {
                XmlElement _des = _xml.CreateElement("destination");
                _des.InnerText = DEST;
                _req.AppendChild(_des);
            }
            // only include DATA if it is not empty
            if (!string.IsNullOrEmpty(DATA))
            {
                XmlElement _dat = _xml.CreateElement("DATA");
                _dat.InnerText = DATA;
                _req.AppendChild(_dat);
            }
            // only include MID if it is not empty
            if (!string.IsNullOrEmpty(MID))
            {
                XmlElement _mid = _xml.CreateElement("MID");
                _mid.InnerText = MID;
                _req.AppendChild(_mid);
            }
            //only include FORMAT if it is not empty
            if (!string.IsNullOrEmpty(FORMAT))
            {
                XmlElement _format = _xml.CreateElement("FORMAT");
                _format.InnerText = FORMAT;
                _req.AppendChild(_format);
            }
            // only include SRC if it is not empty
            if (!string.IsNullOrEmpty(SRC))
            {
                XmlElement _src = _xml.CreateElement("SRC");
                _src.InnerText = SRC;
                _req.AppendChild(_src);
            }
            // only include VEND if it is not empty
            if (!string.IsNullOrEmpty(VEND))
            {
                XmlElement _vend = _xml.CreateElement("vend");
                _vend.InnerText = VEND;
                _req.AppendChild(_vend);
            }
            //add the current device model
            XmlElement _device = _xml.CreateElement("DeviceID");
            // DeviceID and VER are appended unconditionally, after every optional element.
            _device.InnerText = DeviceModel.Model;
            _req.AppendChild(_device);

            //add the current client version
            XmlElement _ver = _xml.CreateElement("VER");
            _ver.InnerText = AssemblyVersion;
            _req.AppendChild(_ver);

            return _xml;
        }

        /// <summary>
        /// Build a new xml document containing the passed data as the request document to go to the test server
        /// This one differs from the others because it adds the urgency and private elements.
        /// </summary>
        /// <param name="PROC">Value for the PROC element</param>
        /// <param name="MID">Value for the MID element</param>
        /// <param name="DEST">Value for the destination element</param>
        /// <param name="DATA">Value for the DATA element</param>
        /// <returns>An XmlDocument containing the request</returns>
        private static XmlDocument BuildRequestXml_Deposit(string PROC, string MDN, string PIN, string LOC, string SRC, string SMS, string MID, string DEST, string DATA, string FORMAT, string VEND, string URGENCY, string PRIVATE)
        {
            Logger.WriteLine("proc={0}", PROC);
            XmlDocument _xml = new XmlDocument();
            //build the whole document in code
            XmlElement _req = _xml.CreateElement("vvmRequest");
            _xml.AppendChild(_req);
            // PROC element is mandatory
            XmlElement _proc = _xml.CreateElement("PROC");
            _proc.InnerText = PROC;
            _req.AppendChild(_proc);
            // only include MDN if it is not empty
            if (!string.IsNullOrEmpty(MDN))
            {
                XmlElement _mdn = _xml.CreateElement("MDN");
                _mdn.InnerText = MDN;
                _req.AppendChild(_mdn);
            }
            // only include PIN if it is not empty
            if (!string.IsNullOrEmpty(PIN))
            {
                XmlElement _pin = _xml.CreateElement("PIN");
                _pin.InnerText = PIN;
                _req.AppendChild(_pin);
            }

            if (!string.IsNullOrEmpty(LOC))
            {
                XmlElement _loc = _xml.CreateElement("LOC");
                _loc.InnerText = LOC;
                _req.AppendChild(_loc);
            }
            // only include SMS if it is not empty
            if (!string.IsNullOrEmpty(SMS))
            {
                XmlElement _sms = _xml.CreateElement("SMS");
                _sms.InnerText = SMS;
                _req.AppendChild(_sms);
            }
            // only include DEST if it is not empty
            if (!string.IsNullOrEmpty(DEST))
            {
                XmlElement _des = _xml.CreateElement("destination");
                _des.InnerText = DEST;
                _req.AppendChild(_des);
            }

            // Only "YES" sends "y". "NO", an empty or a null value omits the element.
            if (URGENCY == "YES")
            {
                XmlElement _urgency = _xml.CreateElement("urgency");
                _urgency.InnerText = "y";
                _req.AppendChild(_urgency);
            }
            //only include private if it is YES
            if (PRIVATE == "YES")
            {
                XmlElement _private = _xml.CreateElement("private");
                _private.InnerText = "y";
                _req.AppendChild(_private);
            }
            // only include DATA if it is not empty
            if (!string.IsNullOrEmpty(DATA))
            {
                XmlElement _dat = _xml.CreateElement("DATA");
                _dat.InnerText = DATA;
                _req.AppendChild(_dat);
            }
            // only include MID if it is not empty
            if (!string.IsNullOrEmpty(MID))
            {
                XmlElement _mid = _xml.CreateElement("MID");
                _mid.InnerText = MID;
                _req.AppendChild(_mid);
            }
            //only include FORMAT if it is not empty
            if (!string.IsNullOrEmpty(FORMAT))
            {
                XmlElement _format = _xml.CreateElement("FORMAT");
                _format.InnerText = FORMAT;
                _req.AppendChild(_format);
            }
            // only include SRC if it is not empty
            if (!string.IsNullOrEmpty(SRC))
            {
                XmlElement _src = _xml.CreateElement("SRC");
                _src.InnerText = SRC;
                _req.AppendChild(_src);
            }
            // only include VEND if it is not empty
            if (!string.IsNullOrEmpty(VEND))
            {
                XmlElement _vend = _xml.CreateElement("vend");
                _vend.InnerText = VEND;
                _req.AppendChild(_vend);
            }

            //add the current device model
            XmlElement _device = _xml.CreateElement("DeviceID");
            _device.InnerText = DeviceModel.Model;
            _req.AppendChild(_device);

            //add the current client version
            XmlElement _ver = _xml.CreateElement("VER");
            _ver.InnerText = AssemblyVersion;
            _req.AppendChild(_ver);

            return _xml;
        }

        public XmlDocument PostXMLTransaction(string _url, XmlDocument _xml)
        {
            // Create a new HttpWebRequest object.
            // Create POST data and convert it to a byte array.
            XmlDocument _ret = null;
            HttpWebRequest request;


		    //Post to the web service
            request = (HttpWebRequest)HttpWebRequest.Create(_url);
            HttpWebResponse response = null;
            Stream POSTstream = null;
            Stream resStream = null;
            XmlTextReader r = null;
            try
            {
                // InnerXml carries no XML declaration, since none is ever created. ContentLength
                // must be the UTF-8 byte count, not the character count: "é" is one character but
                // two bytes.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_xml.InnerXml);
                //configure the POST operation
                request.Method = "POST";
                request.ContentLength = bytes.Length;
                request.ContentType = "text/xml; encoding='utf-8'";
                // An empty proxy sends the request straight to the endpoint, ignoring any device
                // proxy setting.
                request.Proxy = GlobalProxySelection.GetEmptyWebProxy();

                POSTstream = request.GetRequestStream();
                POSTstream.Write(bytes, 0, bytes.Length);
                // The request stream must be closed before GetResponse so the body is complete.
                // The second Close in finally is then harmless.
                POSTstream.Close();
                //get the response
                response = (HttpWebResponse)request.GetResponse();
                try
                {
                    // The strTID header is logged only for tracing. A missing header or a logging
                    // failure must not fail the call.
                    Logger.WriteLine("tid={0}", response.Headers["strTID"]);
                }
                catch { }
                // HttpWebRequest throws WebException for error statuses. A non-OK status that does
                // not throw skips parsing, leaves the fields untouched and returns null.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    //whew, it made it through intact
                    //get the response stream

                    resStream = response.GetResponseStream();
                    r = new XmlTextReader(resStream);
                    // With no resolver, DTDs or external entities named in the response are not
                    // fetched while the document loads.
                    r.XmlResolver = null;
                    XmlDocument _xresp = new XmlDocument();
                    _xresp.Load(r);
                    XmlValidator val = new XmlValidator();
                    // A response that fails validation is treated as an error document. It is
                    // deserialized as VoiceMailError and thrown as a VoiceMailException, so
                    // callers never receive it as a normal result.
                    if (!val.Validate(_xresp.DocumentElement))
                    {
                        VoiceMailError err = (VoiceMailError)Serializer.Deserialize(_xresp, typeof(VoiceMailError));
                        Logger.WriteLine(err.ErrorMessage);
                        throw VoiceMailException.Create(err);
                    }
                    try
                    {
                        // Each header overwrites its field only when present and non-empty. A
                        // value from an earlier response, such as Mandatory, therefore persists
                        // until a later response sends it again. Failures while reading headers
                        // are swallowed so the parsed body is still returned.
                        if (!string.IsNullOrEmpty(response.Headers.Get("VER"))) { _ver = response.Headers.Get("VER"); }
                        // The comparison is exact and case-sensitive: only "YES" sets mandatory,
                        // and "yes" or "Y" clear it.
                        if (!string.IsNullOrEmpty(response.Headers.Get("Mandatory"))) { _mandatory = (response.Headers.Get("Mandatory") == "YES"); }
                        if (!string.IsNullOrEmpty(response.Headers.Get("UpgradeURL"))) { _upgradeURL = response.Headers.Get("UpgradeURL"); }
                        if (!string.IsNullOrEmpty(response.Headers.Get("sessionCookie"))) { _sessionCookie = response.Headers.Get("sessionCookie"); }
                        if (!string.IsNullOrEmpty(response.Headers.Get("messageLength"))) { _messageLength = response.Headers.Get("messageLength"); }
                        if (!string.IsNullOrEmpty(response.Headers.Get("messageDuration"))) { _messageDuration = response.Headers.Get("messageDuration"); }
                        if (!string.IsNullOrEmpty(response.Headers.Get("messageFormat"))) { _messageFormat = response.Headers.Get("messageFormat"); }


                    }
                    catch (Exception) { }

                    _ret = _xresp;
                    r.Close();
                }
                response.Close();

            }
            catch (WebException e)
            {
                // Every WebException becomes DataConnectionException, so timeouts, DNS failures
                // and HTTP error statuses look the same to callers. Other exceptions, including
                // VoiceMailException, pass through unchanged.
                throw new DataConnectionException();
            }
            finally
            {
                //Close streams
                if (POSTstream != null)
                    POSTstream.Close();

                if (resStream != null)
                    resStream.Close();

                if (response != null)
                    response.Close();
                r = null;
                POSTstream = null;
                resStream = null;
                response = null;
                request = null;
            }
            //return the results
            return _ret;
        }

        public byte[] PostXMLTransactionBytes(string _url, XmlDocument _xml)
        {
            // Create a new HttpWebRequest object.
            // Create POST data and convert it to a byte array.
            byte[] _ret = null;
            int bytesRead = 0;
            HttpWebRequest request;


            //Post to the web service
            request = (HttpWebRequest)HttpWebRequest.Create(_url);
            HttpWebResponse response = null;
            Stream POSTstream = null;
            Stream resStream = null;
            try
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(_xml.InnerXml);
                //configure the POST operation
                request.Method = "POST";
                request.ContentLength = bytes.Length;
                request.ContentType = "text/xml; encoding='utf-8'";
                request.Proxy = GlobalProxySelection.GetEmptyWebProxy();

                POSTstream = request.GetRequestStream();
                POSTstream.Write(bytes, 0, bytes.Length);
                POSTstream.Close();
                //get the response
                response = (HttpWebResponse)request.GetResponse();
                try
                {
                    Logger.WriteLine("tid={0}", response.Headers["strTID"]);
                }
                catch { }
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    //try a check for a new ver returning a Error Code in header
                    try
                    {
                        if (!string.IsNullOrEmpty(response.Headers.Get("errorCode")))
                        {
                            // The errorCode header flags failures on the binary path, which has no
                            // XML body to validate. int.Parse throws FormatException on a
                            // non-numeric value, and the catch below does not handle that. A zero
                            // or negative code is ignored.
                            int _errorCode = int.Parse(response.Headers.Get("errorCode"));
                            if (_errorCode > 0)
                            {
                                VoiceMailError err = new VoiceMailError();
                                err.ErrorCode = _errorCode;
                                err.ErrorMessage = string.Format("Error Occured: {0}", _errorCode);
                                Logger.WriteLine(err.ErrorMessage);
                                throw VoiceMailException.Create(err);
                            }
                        }

                        //whew, it made it through intact
                        //get the response stream
                        resStream = response.GetResponseStream();

                        byte[] buffer = new byte[4096];
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // Read returns 0 only at end of stream, so the body is gathered in
                            // 4096-byte chunks whatever its length. A 10000-byte message takes
                            // three reads: 4096, 4096 and 1808.
                            while (0 < (bytesRead = resStream.Read(buffer, 0, buffer.Length)))
                            {
                                ms.Write(buffer, 0, bytesRead);
                            }
                            _ret = ms.ToArray();
                        }

                        // The headers are applied only after the whole body has been read. A read
                        // failure therefore leaves the session, version and message fields as they
                        // were.
                        if (!string.IsNullOrEmpty(response.Headers.Get("sessionCookie")))
                        {
                            _sessionCookie = response.Headers.Get("sessionCookie");
                        }


                        if (!string.IsNullOrEmpty(response.Headers.Get("VER")))
                        {
                            _ver = response.Headers.Get("VER");
                        }

                        if (!string.IsNullOrEmpty(response.Headers.Get("Mandatory")))
                        {
                            _mandatory = (response.Headers.Get("Mandatory") == "YES");
                        }

                        if (!string.IsNullOrEmpty(response.Headers.Get("UpgradeURL")))
                        {
                            _upgradeURL = response.Headers.Get("UpgradeURL");
                        }

                        if (!string.IsNullOrEmpty(response.Headers.Get("messageLength")))
                        {
                            _messageLength = response.Headers.Get("messageLength");
                        }

                        if (!string.IsNullOrEmpty(response.Headers.Get("messageDuration")))
                        {
                            _messageDuration = response.Headers.Get("messageDuration");
                        }

                        if (!string.IsNullOrEmpty(response.Headers.Get("messageFormat")))
                        {
                            _messageFormat = response.Headers.Get("messageFormat");
                        }
                    }
                    catch (VoiceMailException vmex)
                    {
                        // Rethrowing this way resets the stack trace to this line. The catch only
                        // lets VoiceMailException leave this inner block, and any other exception
                        // propagates anyway.
                        throw vmex;
                    }
                }
                response.Close();
            }
            catch (WebException e)
            {
                throw new DataConnectionException();
            }
            finally
            {
                //Close streams
                if (POSTstream != null)
                    POSTstream.Close();

                if (resStream != null)
                    resStream.Close();

                if (response != null)
                    response.Close();

                POSTstream = null;
                resStream = null;
                response = null;
                request = null;
            }
            //return the results
            return _ret;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
