/*
 * Runs the client class against an AppServer host opened in the same process, checking what each
 * call returns, how values are converted on the way, how server faults surface and what happens
 * after the host restarts. xUnit builds a new instance for every test, so the constructor opens a
 * fresh host on a free loopback port and points the client at it, and Dispose closes both. The
 * AppServer keeps providers, processes, exits and companies in static collections that outlive
 * each host, so every test writes under its own GUID provider name and checks shared lists with
 * Contains rather than Equal.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using Xunit;


namespace KNmIcoedBD.Tests
{
    public class KNmIcoedTests : IDisposable
    {
        /// <summary>
        /// Chosen once per test and reused when the host is reopened, so the clients' stored
        /// address still reaches it.
        /// </summary>
        private readonly int port;
        private ServiceHost host;
        private readonly KNmIcoed client = new KNmIcoed();
        private readonly string provider = Guid.NewGuid().ToString();
        private object ownerData;

        public KNmIcoedTests()
        {
            // Binding to port 0 lets the OS pick a free port; the listener stops at once so the
            // ServiceHost can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            host = AppServer.AppServer.Open(port);
            client.Set_Appserver("localhost", port.ToString());
        }

        public void Dispose()
        {
            // Dispose_ThenCallFails has already disposed the client, so this second Dispose is
            // expected not to throw.
            client.Dispose();
            host.Close();
        }

        private int Login(KNmIcoed icoed, string user, out object dataOut, out string txtError)
        {
            // The AppServer checks only the first element, the user name, so the password has no
            // effect.
            return icoed.ProgramLogin(new object[] {user, "secret"}, out dataOut, out txtError);
        }

        private void Write(params string[] records)
        {
            // The AppServer splits the UTF-8 text back on newlines and drops empty lines;
            // errorCount is not checked.
            client.AS_ApplyUpdates(provider, Encoding.UTF8.GetBytes(string.Join("\n", records)), 0, out int errorCount, ref ownerData);
        }

        private string Read(out int recsOut)
        {
            object parameters = DBNull.Value;
            return Encoding.UTF8.GetString((byte[])client.AS_GetRecords(provider, -1, out recsOut, 0, null, ref parameters, ref ownerData));
        }

        [Fact]
        public void ProgramLogin_ReturnsServerAnswer_OrRefusal()
        {
            Assert.Equal(0, Login(client, "ana", out object dataOut, out string txtError));
            Assert.Equal(new object[] {"ana"}, (object[])dataOut);
            Assert.Equal(1, Login(client, "", out dataOut, out txtError));
            Assert.Equal("No user name given", txtError);
        }

        [Fact]
        public void ApplyUpdates_ThenGetRecords_ReadsThemBack()
        {
            Write("first", "second");
            Assert.Equal("first\nsecond", Read(out int recsOut));
            Assert.Equal(2, recsOut);
        }

        [Fact]
        public void ProviderRequests_AnswerFromProvider()
        {
            Write("red apple", "green pear");
            // The names include other tests' providers in the same process, hence Contains.
            Assert.Contains(provider, ((string)client.AS_GetProviderNames()).Split('\n'));
            // The AppServer answers AS_GetParams with the provider's record count, 2 here.
            Assert.Equal(2, client.AS_GetParams(provider, ref ownerData));
            // Only records whose text contains the row value are kept, so "pear" matches just the
            // second one.
            Assert.Equal("green pear", Encoding.UTF8.GetString((byte[])client.AS_RowRequest(provider, "pear", 0, ref ownerData)));
            // The values come back joined by commas; the write above is needed because an unknown
            // provider raises a fault.
            Assert.Equal("a,b", client.AS_DataRequest(provider, new object[] {"a", "b"}));
        }

        [Fact]
        public void AS_Execute_AddsCommand_AndSetsParams()
        {
            // AS_Execute creates the provider if needed, stores the command as a record and sets
            // the parameters to the new record count, here 1.
            object parameters = null;
            client.AS_Execute(provider, "insert", ref parameters, ref ownerData);
            Assert.Equal(1, parameters);
            Assert.Equal("insert", Read(out int recsOut));
        }

        [Fact]
        public void Generic_ReturnsCountAndItems()
        {
            // The count comes back with the items reversed: {1, "b"} gives 2 and {"b", 1}.
            Assert.Equal(2, client.Generic(new object[] {1, "b"}, out object dataOut));
            Assert.Equal(new object[] {"b", 1}, (object[])dataOut);
        }

        [Fact]
        public void BuscarFechaServidor_ReturnsServerDate()
        {
            Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas_RecordsExitOfSessionUser()
        {
            // The exit is stored with the session's user, so the login must come first.
            Login(client, "exit-user", out object dataOut, out string txtError);
            client.ActualizarSalidas("PROG1");
            Assert.Contains("exit-user PROG1", AppServer.AppServer.Exits);
        }

        [Fact]
        public void BuscarPathProgramaArreglo_ReturnsPathEachProgram()
        {
            client.BuscarPathProgramaArreglo(new object[] {"A", "B"}, "-x", "U", "ana", out object dataOut);
            Assert.Equal(new object[] {"/programs/A.exe -x", "/programs/B.exe -x"}, (object[])dataOut);
        }

        [Fact]
        public void GenerarRMT_ReturnsServerAnswer()
        {
            Assert.Equal(3, client.GenerarRMT(new object[] {"a", "b", "c"}));
        }

        [Fact]
        public void AsignaEmpresa_SetsSessionCompany()
        {
            Login(client, "company-user", out object dataOut, out string txtError);
            client.AsignaEmpresa(new object[] {"01"});
            Assert.Equal("01", AppServer.AppServer.Companies["company-user"]);
        }

        [Fact]
        public void EjecutarSQL_RunsStatement_OrGivesServerError()
        {
            // The reply is the statement and the count of the remaining items: three items give
            // "select 1" and 2.
            Assert.Equal(0, client.EjecutarSQL(new object[] {"select 1", 5, "x"}, out object dataOut, out string error));
            Assert.Equal(new object[] {"select 1", 2}, (object[])dataOut);
            Assert.Equal(1, client.EjecutarSQL(new object[] {""}, out dataOut, out error));
            Assert.Equal("No SQL statement given", error);
        }

        [Fact]
        public void Procesar_ThenProgreso_ReachesHundred()
        {
            // Each progreso adds 25 capped at 100, so 25, 50, 75 and 100 take four calls; the
            // bound of ten ends a loop that never reaches 100.
            Assert.Equal(0, client.procesar(new object[] {"job"}, out object dataOut, out string error));
            object[] id = (object[])dataOut;
            int percent = 0;
            for (int i = 0; i < 10 && percent < 100; i++) {
                Assert.Equal(0, client.progreso(id, out dataOut, out error));
                Assert.True((int)((object[])dataOut)[0] > percent);
                percent = (int)((object[])dataOut)[0];
            }
            Assert.Equal(100, percent);
        }

        [Fact]
        public void Dispose_ThenCallFails()
        {
            client.Dispose();
            Assert.Throws<COMException>(() => client.GenerarRMT(new object[] {"a"}));
        }

        [Fact]
        public void Values_AreShapedForServerAndCaller()
        {
            object delta = Encoding.UTF8.GetBytes("one");
            Assert.Equal(DBNull.Value, client.AS_ApplyUpdates(provider, delta, 0, out int errorCount, ref ownerData));
            // The AppServer leaves the parameters untouched, yet the caller is expected to get an
            // empty string back.
            object parameters = new object[] {"p"};
            client.AS_GetRecords(provider, -1, out int recsOut, 0, "", ref parameters, ref ownerData);
            Assert.Equal("", parameters);
            Assert.Equal("", client.AS_DataRequest(provider, DBNull.Value));
            Assert.Equal(1, client.Generic(DBNull.Value, out object dataOut));
            Assert.Equal(new object[] {""}, (object[])dataOut);
        }

        [Fact]
        public void ServerFault_BecomesCOMException()
        {
            // Nothing was written under this provider, so the AppServer's unknown-provider fault
            // is expected inside a COMException.
            COMException ex = Assert.Throws<COMException>(() => Read(out int recsOut));
            Assert.Contains("Unknown provider " + provider, ex.Message);
        }

        [Fact]
        public void DroppedConnection_RetryingCallsLogInAgain()
        {
            // The record sits in the AppServer's static dictionary, so it survives the host
            // restart below.
            Write("kept");
            Login(client, "ana", out object dataOut, out string txtError);
            KNmIcoed notRetrying = new KNmIcoed(), refused = new KNmIcoed(), writing = new KNmIcoed(), running = new KNmIcoed();
            foreach (KNmIcoed icoed in new[] {notRetrying, refused, writing, running}) {
                icoed.Set_Appserver("localhost", port.ToString());
                Login(icoed, icoed == refused ? "" : "ana", out dataOut, out txtError);
            }
            // Closing and reopening the host on the same port drops every open session while the
            // address stays valid.
            host.Close();
            host = AppServer.AppServer.Open(port);

            Assert.Equal("kept", Read(out int recsOut));
            COMException ex = Assert.Throws<COMException>(() => notRetrying.Generic(new object[] {"a"}, out dataOut));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
            object parameters = DBNull.Value;
            // Its repeated login fails, and the server's refusal text is expected as the whole
            // message.
            ex = Assert.Throws<COMException>(() => refused.AS_GetRecords(provider, -1, out recsOut, 0, "", ref parameters, ref ownerData));
            Assert.Equal("No user name given", ex.Message);
            // Mono reports the dropped connection as a timeout: a write that timed out may have been applied, so it is not sent again.
            ex = Assert.Throws<COMException>(() => writing.AS_ApplyUpdates(provider, Encoding.UTF8.GetBytes("again"), 0, out int errorCount, ref ownerData));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
            ex = Assert.Throws<COMException>(() => running.EjecutarSQL(new object[] {"select 1"}, out dataOut, out txtError));
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
            // Still only the one record, so the failed write of "again" was not applied.
            Assert.Equal("kept", Read(out recsOut));
        }
    }
}
