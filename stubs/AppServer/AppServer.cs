// Stand-in for the application server, not the server: it answers the WCF contract from what it holds in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using KNmIcoedBD.ServiceReference;


namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServer : IAppServerWcfService
    {
        public static readonly Dictionary<string, List<string>> Providers = new Dictionary<string, List<string>>();
        public static readonly Dictionary<int, int> Processes = new Dictionary<int, int>();
        public static readonly List<string> Exits = new List<string>();
        public static readonly Dictionary<string, string> Companies = new Dictionary<string, string>();
        private string user;

        public static void Main(string[] args)
        {
            Open(int.Parse(args[0]));
            Console.WriteLine("Stand-in application server listening on net.tcp://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(AppServer));
            host.AddServiceEndpoint(typeof(IAppServerWcfService), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/");
            host.Open();
            return host;
        }

        private static List<string> Records(string ProviderName)
        {
            if (!Providers.TryGetValue(ProviderName, out List<string> records)) {
                throw new FaultException("Unknown provider " + ProviderName);
            }
            return records;
        }

        private static List<string> Provider(string ProviderName)
        {
            if (!Providers.ContainsKey(ProviderName)) {
                Providers[ProviderName] = new List<string>();
            }
            return Providers[ProviderName];
        }

        private static byte[] Packet(IEnumerable<string> records)
        {
            return Encoding.UTF8.GetBytes(string.Join("\n", records));
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Provider(ProviderName).AddRange(Encoding.UTF8.GetString((byte[])Delta).Split(new[] {'\n'}, StringSplitOptions.RemoveEmptyEntries));
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            List<string> records = Records(ProviderName);
            RecsOut = Count == -1 ? records.Count : Math.Min(Count, records.Count);
            return Packet(records.Take(RecsOut));
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Records(ProviderName);
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            return string.Join("\n", Providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return Records(ProviderName).Count;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Packet(Records(ProviderName).Where(record => record.Contains(Row.ToString())));
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            List<string> records = Provider(ProviderName);
            records.Add(CommandText);
            Params = records.Count;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[0];
            pStError = "";
            if (string.IsNullOrEmpty(pDataIN[0] as string)) {
                pStError = "No user name given";
                return 1;
            }
            user = (string)pDataIN[0];
            pDataOUT = new object[] {user};
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN.Reverse().ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Exits.Add(user + " " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(program => (object)("/programs/" + program + ".exe " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Companies[user ?? ""] = pDataIN[0].ToString();
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[0];
            pStError = "";
            if (string.IsNullOrEmpty(pDataIN[0] as string)) {
                pStError = "No SQL statement given";
                return 1;
            }
            pDataOUT = new object[] {pDataIN[0], pDataIN.Length - 1};
            return 0;
        }

        public int procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            int id = Processes.Count + 1;
            Processes[id] = 0;
            pDataOut = new object[] {id};
            pStError = "";
            return 0;
        }

        public int progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            pDataOut = new object[0];
            pStError = "";
            int id = Convert.ToInt32(pDataIn[0]);
            if (!Processes.ContainsKey(id)) {
                pStError = "Unknown process " + id;
                return 1;
            }
            Processes[id] = Math.Min(100, Processes[id] + 25);
            pDataOut = new object[] {Processes[id]};
            return 0;
        }
    }
}
