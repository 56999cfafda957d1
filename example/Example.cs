// Does the desktop data client's part: creates KNmIcoed, logs in, writes two records and reads them back.
using System;
using System.Text;
using KNmIcoedBD;


namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The using block disposes the client when it ends, also after the early return on a
            // refused login.
            using (KNmIcoed client = new KNmIcoed()) {
                // As in the tests, the first argument is the server host and the second its port.
                client.Set_Appserver(args[0], args[1]);
                // A result of 1 is a refusal with the reason in txtError; the array's first
                // element is the user name.
                if (client.ProgramLogin(new object[] {args[2], args[3]}, out object dataOut, out string txtError) == 1) {
                    Console.WriteLine("Login refused: " + txtError);
                    return;
                }
                Console.WriteLine("Server date: " + client.BuscarFechaServidor());

                Midas.IAppServer appServer = client;
                object ownerData = null;
                appServer.AS_ApplyUpdates("example", Encoding.UTF8.GetBytes("first record\nsecond record"), 0, out int errorCount, ref ownerData);
                object parameters = DBNull.Value;
                // A Count of -1 asks for every record the provider holds, sent back joined by
                // newlines.
                byte[] packet = (byte[])appServer.AS_GetRecords("example", -1, out int recsOut, 0, "", ref parameters, ref ownerData);
                Console.WriteLine(recsOut + " records:");
                Console.WriteLine(Encoding.UTF8.GetString(packet));
            }
        }
    }
}
