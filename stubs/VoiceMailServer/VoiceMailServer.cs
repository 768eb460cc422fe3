// Stand-in for the voicemail web service that VVM's VoiceMailService posts to (not the real
// service): mailboxes held in memory, answering vvmRequest documents over HTTP on localhost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace VoiceMailServer
{
    public class Message
    {
        public string Id, From, Time, Format;
        public bool Urgent, Private, Saved, Opened;
        public byte[] Data;
    }

    public class Mailbox
    {
        public string Number, Pin, Location;
        public List<Message> Messages = new List<Message>();
    }

    /// <summary>
    /// An error answer, with a code that VoiceMailException.Create knows.
    /// </summary>
    public class ServiceError : Exception
    {
        public readonly int Code;

        public ServiceError(int code, string message) : base(message)
        {
            Code = code;
        }
    }

    public class Server : IDisposable
    {
        private const string LoginPrefix = "VVM_Login";
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Mailbox> mailboxes = new Dictionary<string, Mailbox>();
        private readonly Dictionary<string, KeyValuePair<string, DateTime>> sessions = new Dictionary<string, KeyValuePair<string, DateTime>>();
        private readonly TimeSpan sessionLifetime;
        private int lastMessageId;

        /// <summary>
        /// The latest client version; when set, each answer carries it with Mandatory and UpgradeUrl.
        /// </summary>
        public string Version, UpgradeUrl;
        public bool Mandatory;

        public Server(int port, TimeSpan sessionLifetime)
        {
            Url = "http://localhost:" + port + "/";
            listener.Prefixes.Add(Url);
            this.sessionLifetime = sessionLifetime;
        }

        public string Url { get; private set; }

        public void AddMailbox(string number, string pin, string location)
        {
            mailboxes[number] = new Mailbox { Number = number, Pin = pin, Location = location };
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (!string.IsNullOrEmpty(Version))
            {
                response.AddHeader("VER", Version);
                response.AddHeader("Mandatory", Mandatory ? "YES" : "NO");
                if (!string.IsNullOrEmpty(UpgradeUrl))
                    response.AddHeader("UpgradeURL", UpgradeUrl);
            }
            string proc = string.Empty;
            byte[] body;
            try
            {
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                Func<string, XmlElement> field = name => request.DocumentElement[name];
                proc = Text(field("PROC"));
                body = Process(proc, field, response);
            }
            catch (Exception e)
            {
                ServiceError error = e as ServiceError ?? new ServiceError(600, "XML parsing error in service request: " + e.Message);
                Console.WriteLine("{0}: error {1} {2}", proc, error.Code, error.Message);
                body = new byte[0];
                if (proc.EndsWith("GetMessage"))
                    response.AddHeader("errorCode", error.Code.ToString());
                else
                    body = Xml(new XElement("VoiceMailResponse", new XElement("isError", true),
                        new XElement("errorCode", error.Code), new XElement("errorMessage", error.Message)));
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private byte[] Process(string proc, Func<string, XmlElement> field, HttpListenerResponse response)
        {
            string number = Text(field("MDN"));
            Mailbox mailbox;
            if (proc.Length == 0 || number.Length == 0)
                throw new ServiceError(601, "The request has no PROC or number");
            if (!mailboxes.TryGetValue(number, out mailbox))
                throw new ServiceError(201, "The phone " + number + " is not provisioned");
            Console.WriteLine("{0}: {1}", proc, number);

            string action = proc.StartsWith(LoginPrefix) ? proc.Substring(LoginPrefix.Length) : proc.Substring(4);
            if (proc == "VVM_Notification")
                return Acknowledge();
            if (proc == "VVM_CheckPin" || proc.StartsWith(LoginPrefix))
            {
                if (Text(field("PIN")) != mailbox.Pin)
                    throw new ServiceError(106, "Invalid login name or password");
                string key = Guid.NewGuid().ToString("N");
                sessions[key] = new KeyValuePair<string, DateTime>(number, DateTime.UtcNow + sessionLifetime);
                response.AddHeader("sessionCookie", key);
                if (proc == "VVM_CheckPin")
                    action = "GetList";
            }
            else
            {
                KeyValuePair<string, DateTime> session;
                if (!sessions.TryGetValue(Text(field("SMS")), out session) || session.Key != number || session.Value < DateTime.UtcNow)
                    throw new ServiceError(610, "Session expired");
            }

            switch (action)
            {
                case "GetList":
                    return Xml(new XElement("VoiceMailList", new XElement("newLoc", mailbox.Location),
                        mailbox.Messages.Select(m => new XElement("message", new XElement("MID", m.Id),
                            new XElement("from", m.From), new XElement("time", m.Time), new XElement("format", m.Format),
                            new XElement("urgent", m.Urgent), new XElement("private", m.Private),
                            new XElement("saved", m.Saved), new XElement("opened", m.Opened)))));
                case "GetMessage":
                    Message message = Find(mailbox, field);
                    response.AddHeader("messageLength", message.Data.Length.ToString());
                    response.AddHeader("messageFormat", message.Format);
                    return message.Data;
                case "SaveMessage":
                    Find(mailbox, field).Saved = true;
                    return Acknowledge();
                case "DeleteMessage":
                    mailbox.Messages.Remove(Find(mailbox, field));
                    return Acknowledge();
                case "UpdateMessage":
                    Find(mailbox, field).Opened = true;
                    return Acknowledge();
                case "DepositMessage":
                    if (field("DATA") == null)
                        throw new ServiceError(601, "The deposit has no DATA");
                    Deliver(mailbox, field, new Message { Data = Convert.FromBase64String(Text(field("DATA"))), Format = Text(field("FORMAT")) });
                    return Acknowledge();
                case "ForwardMessage":
                    Deliver(mailbox, field, Find(mailbox, field));
                    return Acknowledge();
                default:
                    throw new ServiceError(601, "Unknown PROC " + proc);
            }
        }

        private static Message Find(Mailbox mailbox, Func<string, XmlElement> field)
        {
            Message message = mailbox.Messages.Find(m => m.Id == Text(field("MID")));
            if (message == null)
                throw new ServiceError(111, "No such message");
            return message;
        }

        /// <summary>
        /// Puts a copy of the message from the sender into the mailbox of each destination number.
        /// </summary>
        private void Deliver(Mailbox sender, Func<string, XmlElement> field, Message message)
        {
            string[] numbers = Text(field("destination")).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (numbers.Length == 0)
                throw new ServiceError(601, "The request has no destination");
            Mailbox[] destinations = numbers.Select(n => mailboxes.ContainsKey(n) ? mailboxes[n] : throw new ServiceError(201, "The phone " + n + " is not provisioned")).ToArray();
            foreach (Mailbox destination in destinations)
                destination.Messages.Add(new Message
                {
                    Id = (++lastMessageId).ToString(), From = sender.Number, Time = DateTime.UtcNow.ToString("yyyyMMddHHmmss"),
                    Format = message.Format, Data = message.Data,
                    Urgent = message.Urgent || field("urgency") != null, Private = message.Private || field("private") != null
                });
        }

        private static string Text(XmlElement element)
        {
            return element == null ? string.Empty : element.InnerText;
        }

        private static byte[] Acknowledge()
        {
            return Xml(new XElement("VoiceMailResponse", new XElement("isError", false)));
        }

        private static byte[] Xml(XElement document)
        {
            return Encoding.UTF8.GetBytes(document.ToString(SaveOptions.DisableFormatting));
        }
    }

    public static class Program
    {
        /// <summary>
        /// VoiceMailServer [--port N] [--session-seconds N] [--version V [--mandatory] [--upgrade-url URL]] NUMBER:PIN[:LOCATION]...
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 8088, sessionSeconds = 600;
            string version = null, upgradeUrl = null;
            bool mandatory = false;
            List<string[]> boxes = new List<string[]>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--session-seconds": sessionSeconds = int.Parse(args[++i]); break;
                    case "--version": version = args[++i]; break;
                    case "--mandatory": mandatory = true; break;
                    case "--upgrade-url": upgradeUrl = args[++i]; break;
                    default: boxes.Add(args[i].Split(':')); break;
                }
            }
            if (boxes.Count == 0 || boxes.Any(b => b.Length < 2))
            {
                Console.Error.WriteLine("usage: VoiceMailServer [--port N] [--session-seconds N] [--version V [--mandatory] [--upgrade-url URL]] NUMBER:PIN[:LOCATION]...");
                return 2;
            }
            Server server = new Server(port, TimeSpan.FromSeconds(sessionSeconds)) { Version = version, Mandatory = mandatory, UpgradeUrl = upgradeUrl };
            foreach (string[] box in boxes)
                server.AddMailbox(box[0], box[1], box.Length > 2 ? box[2] : "VVM1");
            server.Start();
            Console.WriteLine("Voicemail server listening on {0}", server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
