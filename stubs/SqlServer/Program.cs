// Stand-in for Microsoft SQL Server: the program that listens for SqlClient on 127.0.0.1.
// Usage: SqlServer <port> <data folder>               serve TDS on 127.0.0.1:<port>
//        SqlServer create <data folder> <name> <file>  create database <name> from a T-SQL script
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 4 && args[0] == "create")
            {
                var server = new Server(args[1]);
                if (server.DatabaseExists(args[2])) { Console.WriteLine("database " + args[2] + " exists"); return 0; }
                using var session = new Session(server, "master");
                foreach (var r in session.Execute("CREATE DATABASE " + args[2] + "; USE " + args[2] + ";\n" + File.ReadAllText(args[3]), null))
                    if (r.Error != null) { Console.Error.WriteLine(r.Error.Message); server.DropDatabase(args[2]); return 1; }
                Console.WriteLine("database " + args[2] + " created");
                return 0;
            }
            if (args.Length != 2) { Console.Error.WriteLine("usage: SqlServer <port> <data folder> | create <data folder> <name> <script.sql>"); return 2; }
            var srv = new Server(args[1]);
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + args[0]);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var t = new Thread(() => new TdsConnection(srv, client).Run()) { IsBackground = true };
                t.Start();
            }
        }
    }
}
