/*
 * Runs the voice mail client against a local Server on a free loopback port with three mailboxes.
 * Covers login and session reuse, fetching, saving and deleting messages, deposit and forward,
 * notification, session expiry, upgrade checks and a missing server. StartServer must run before
 * As, because it points DebugState.WebServiceEndPoint at the server. As then resets the
 * process-wide UserState for one device number and PIN. Most tests build fresh services with As to
 * act as another phone, or to drop the current session.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using VoiceMailServer;
using VVM;
using VVM.Exceptions;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// StartServer gives these numbers PINs 1234, 4321 and 1111 and locations LOCA, LOCB and
        /// LOCC.
        /// </summary>
        const string A = "5551234567", B = "5550001111", C = "5550002222";

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped again so Server can
            // bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>A running server with three mailboxes, which the program's setting points at.</summary>
        public static Server StartServer(int sessionSeconds = 600)
        {
            // sessionSeconds sets how long a server session lasts; the default is ten minutes.
            Server server = new Server(FreePort(), TimeSpan.FromSeconds(sessionSeconds));
            server.AddMailbox(A, "1234", "LOCA");
            server.AddMailbox(B, "4321", "LOCB");
            server.AddMailbox(C, "1111", "LOCC");
            server.Start();
            DebugState.WebServiceEndPoint = server.Url;
            return server;
        }

        /// <summary>Starts the program's state as the phone with this number, with no session yet.</summary>
        public static VoiceMailService As(string number, string pin)
        {
            // The number is set before Initialize. The PIN goes on UserState.Current as Initialize
            // leaves it.
            Environment.SetEnvironmentVariable("DEVICE_NUMBER", number);
            UserState.Initialize();
            UserState.Current.Pin = pin;
            return new VoiceMailService();
        }

        static XmlNode[] Messages(VoiceMailService service)
        {
            // Yields an empty array when the list has no message elements.
            return service.GetList().SelectNodes("//VoiceMailList/message").Cast<XmlNode>().ToArray();
        }

        static string Base64(string text)
        {
            // Message bodies go to DepositMessage as base64 of their UTF-8 bytes.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void GetListLogsInWithThePinThenUsesTheSession()
        {
            using (StartServer())
            {
                // With no session yet, the first GetList logs in with the PIN and stores the
                // mailbox's location and a session key.
                VoiceMailService service = As(A, "1234");
                Assert.Empty(Messages(service));
                Assert.Equal("LOCA", UserState.Current.Location);
                string session = UserState.Current.SessionKey;
                Assert.False(string.IsNullOrEmpty(session));

                // A wrong PIN with the key unchanged shows that GetList used the stored session
                // and did not log in again.
                UserState.Current.Pin = "0000"; // the session is enough now
                Assert.Empty(Messages(service));
                Assert.Equal(session, UserState.Current.SessionKey);

                // Fresh state has no session, so the PIN is checked: a wrong one fails the login,
                // an unknown number is not provisioned.
                Assert.Throws<InvalidLoginException>(() => As(A, "9999").GetList());
                Assert.Throws<NonProvisionedPhoneException>(() => As("5559999999", "1234").GetList());
            }
        }

        [Fact]
        public void MessagesAreFetchedSavedOpenedAndDeleted()
        {
            using (StartServer())
            {
                As(B, "4321").DepositMessage(A, Base64("hello"));
                VoiceMailService service = As(A, "1234");
                XmlNode message = Messages(service).Single();
                Assert.Equal(B, message["from"].InnerText);
                string id = message["MID"].InnerText;

                // "hello" is five bytes, so MessageLength is "5"; it is reported as text, as is
                // the format.
                Assert.Equal("hello", Encoding.UTF8.GetString(service.GetMessage(id)));
                Assert.Equal("5", service.MessageLength);
                Assert.Equal("QCP", service.MessageFormat);
                // UpdateMessage sets the opened flag and SaveMessage the saved flag, as the next
                // list shows.
                service.UpdateMessage(id);
                service.SaveMessage(id);
                message = Messages(service).Single();
                Assert.Equal("true", message["opened"].InnerText);
                Assert.Equal("true", message["saved"].InnerText);
                service.DeleteMessage(id);
                Assert.Empty(Messages(service));

                // Once deleted, the id is unknown to both calls.
                Assert.Throws<NoSuchMessageException>(() => service.GetMessage(id));
                Assert.Throws<NoSuchMessageException>(() => service.SaveMessage(id));
            }
        }

        [Fact]
        public void DepositAndForwardReachEachDestination()
        {
            using (StartServer())
            {
                VoiceMailService b = As(B, "4321");
                // A comma-separated list deposits one message to each number, here to A and C.
                b.DepositMessage(A + "," + C, Base64("one")); // no session yet: the login form
                b.GetList();
                // "YES", "YES" sets urgent and private, and "NO", "NO" clears both. A's list keeps
                // deposit order, so only the second message has them.
                b.DepositMessage(A, Base64("two"), "YES", "YES");
                b.DepositMessage(A, Base64("three"), "NO", "NO");
                XmlNode[] toA = Messages(As(A, "1234"));
                Assert.Equal(new[] { "false", "true", "false" }, toA.Select(m => m["urgent"].InnerText));
                Assert.Equal(new[] { "false", "true", "false" }, toA.Select(m => m["private"].InnerText));
                // C holds only the message deposited to both.
                Assert.Single(Messages(As(C, "1111")));

                VoiceMailService a = As(A, "1234");
                a.ForwardMessage(toA[0]["MID"].InnerText, C, ""); // no session yet: the login form
                a.GetList();
                a.ForwardMessage(toA[0]["MID"].InnerText, C, "", "YES", "NO");
                VoiceMailService c = As(C, "1111");
                XmlNode[] toC = Messages(c);
                // C's list holds B's own deposit, then A's two forwards; a forward keeps the body,
                // so the first forward still plays "one".
                Assert.Equal(new[] { B, A, A }, toC.Select(m => m["from"].InnerText));
                // Forwarded with "YES", "NO": urgent but not private.
                Assert.Equal("true", toC[2]["urgent"].InnerText);
                Assert.Equal("false", toC[2]["private"].InnerText);
                Assert.Equal("one", Encoding.UTF8.GetString(c.GetMessage(toC[1]["MID"].InnerText)));

                // An id that was never issued cannot be forwarded.
                Assert.Throws<NoSuchMessageException>(() => a.ForwardMessage("404", C, ""));
            }
        }

        [Fact]
        public void NotificationAnswersOnlyForAKnownNumber()
        {
            using (StartServer())
            {
                // Notification succeeds here with an empty PIN, for a number the server knows.
                VoiceMailService service = As(A, "");
                Assert.Equal("false", service.Notification(A, "LOCA", "WM", "vendor").SelectSingleNode("//isError").InnerText);
                Assert.Throws<NonProvisionedPhoneException>(() => service.Notification("5559999999", "LOCA", "WM", "vendor"));
            }
        }

        [Fact]
        public void AnExpiredSessionFallsBackToALogin()
        {
            // One-second sessions, so each 1.5-second sleep below outlives the current session.
            using (StartServer(sessionSeconds: 1))
            {
                As(B, "4321").DepositMessage(A, Base64("hello"));
                VoiceMailService service = As(A, "1234");
                string id = Messages(service).Single()["MID"].InnerText;
                string session = UserState.Current.SessionKey;
                Thread.Sleep(1500);
                // GetMessage with an expired key still gets the body, and leaves a new session key
                // behind.
                Assert.Equal("hello", Encoding.UTF8.GetString(service.GetMessage(id)));
                Assert.NotEqual(session, UserState.Current.SessionKey);
                Thread.Sleep(1500);
                // After a second expiry GetList recovers the same way.
                Assert.Single(Messages(service));
            }
        }

        [Fact]
        public void ANewerVersionIsRequiredOrOffered()
        {
            using (Server server = StartServer())
            {
                // A higher server version marked mandatory stops GetList.
                server.Version = "99.0.0";
                server.Mandatory = true;
                Assert.Throws<RequiredUpgradeException>(() => As(A, "1234").GetList());

                // Not mandatory, the same version is only offered: the flag and URL are kept in
                // DebugState.
                server.Mandatory = false;
                server.UpgradeUrl = "http://localhost/vvm.cab";
                As(A, "1234").GetList();
                Assert.True(DebugState.OptionalUpgradeAvailable);
                Assert.Equal("http://localhost/vvm.cab", DebugState.UpgradeUrl);

                // A server version equal to the client's offers nothing, even with Mandatory set.
                server.Version = VoiceMailService.AssemblyVersion;
                server.Mandatory = true;
                As(A, "1234").GetList();
                Assert.False(DebugState.OptionalUpgradeAvailable);
            }
        }

        [Fact]
        public void WithNoServerEachCallGivesDataConnectionException()
        {
            // FreePort's port has nothing listening, so every request fails to connect.
            DebugState.WebServiceEndPoint = "http://localhost:" + FreePort() + "/";
            VoiceMailService service = As(A, "1234");
            Assert.Throws<DataConnectionException>(() => service.GetList()); // PostXMLTransaction
            Assert.Throws<DataConnectionException>(() => service.GetMessage("1")); // PostXMLTransactionBytes
        }
    }
}
