/*
 * A minimal HTTP server for the tests, on a loopback port the OS picks. A background thread takes
 * one connection at a time. It reads the header up to the blank line and the body by
 * Content-Length, appends both as one string to Requests, then answers 200 with the current Body
 * and extra Headers before closing. Tests set Body and Headers first and read Requests afterwards.
 * The assembly attribute runs all tests one after another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that answers every request with Body and records what it got.
    /// </summary>
    class LocalServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> Requests = new List<string>();
        public byte[] Body = new byte[0];
        public string Headers = "";

        public LocalServer()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url
        {
            get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"; }
        }

        void Serve()
        {
            // Dispose stops the listener, AcceptTcpClient then throws, and this catch ends the
            // thread quietly.
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        string head = "";
                        // Each byte becomes one char, so header bytes above 127 are not decoded as
                        // UTF-8.
                        while (!head.EndsWith("\r\n\r\n"))
                            head += (char)stream.ReadByte();
                        int length = 0;
                        foreach (string line in head.Split('\n'))
                            if (line.ToLower().StartsWith("content-length:"))
                                length = int.Parse(line.Substring(15).Trim());
                        byte[] body = new byte[length];
                        // Read may return fewer bytes than asked, so the loop repeats until the
                        // body is complete.
                        for (int read = 0; read < length; )
                            read += stream.Read(body, read, length - read);
                        lock (Requests)
                            Requests.Add(head + Encoding.UTF8.GetString(body));
                        byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + Body.Length
                            + "\r\nConnection: close\r\n" + Headers + "\r\n");
                        stream.Write(reply, 0, reply.Length);
                        stream.Write(Body, 0, Body.Length);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
