using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Data;
using System.Data.OleDb;

namespace TestingNetworking
{
    class Program
    {
        private static OleDbCommand cmd;
        private static OleDbConnection conn;
        private static DataTable dt;
        private static OleDbDataAdapter adapt;
        private static string cmdString;
        private static string userChar;
        private static bool canHost;

        static void Main(string[] args)
        {
            canHost = File.Exists("PokerDB.accdb");
            canHost = true;
            // Without the hosting files the prompt is skipped and the program acts as a client.
            if(canHost==true)
            do
            {
                Console.Write("Chose either Host(h) or Connect(c) : ");
                userChar = Console.ReadLine().ToLower();
            } while (userChar != "h"  && userChar != "c") ;
            else
            {
                Console.WriteLine("Can't host due to lack of necessary files");
                userChar = "c";
            }
            if (userChar == "c")
            {
                string ip;
                do
                {
                    Console.Write("Enter the IP to connect to : ");
                    ip = Console.ReadLine().ToLower();
                } while (ip == "");
                Connect(ip);
            }
            else
            {
                Host();
            }
            // Keeps the console open after the exchange.
            Console.ReadKey();
        }
        private static void Host()
        {
            // Port 5768 must match the port used in Connect.
            TcpListener servSock = new TcpListener(IPAddress.Any, 5768);
            servSock.Start();
            // Blocks until one client connects, and only that client is served.
            Socket clientSocket = servSock.AcceptSocket();//Waits for the client socket

            byte[] by = new byte[128];//Creates a byte array
            clientSocket.Receive(by);//Allocates to byte array from buffer
            string getSt = Encoding.ASCII.GetString(by);//Ascii interprets  byte[x] into "string"
            Console.WriteLine(getSt);
            by = Encoding.ASCII.GetBytes(getSt);//Writes a string to byte[x]
            // All 128 bytes are echoed, including zero bytes past what was received, because getSt
            // was decoded from the whole buffer.
            clientSocket.Send(by);//Sends the converted byte array
        }
        private static void Connect(string ip)
        {
            TcpClient tcpclnt = new TcpClient(ip, 5768);//Connects to a specific IP
            Socket clientSocket = tcpclnt.Client;

            byte[] by = new byte[128];//Creates a byte array
            by = Encoding.ASCII.GetBytes("Connection Verifies");//Writes a string to byte[x]
            clientSocket.Send(by);
            // Receive reuses the 19-byte array from the greeting, so at most 19 bytes of the reply
            // are read, such as the first 19 of the host's 128-byte echo.
            clientSocket.Receive(by);//allocates to byte array from buffer
            string getSt = Encoding.ASCII.GetString(by);//Ascii interprets  byte[x] into "string"
            Console.WriteLine(getSt);
        }
    }
}
