/*
 * Starts the non-public static Host and Connect methods of the Program type as concurrent tasks
 * via reflection, retrying Connect until Host accepts, then counts "Connection Verifies" in their
 * shared console output.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace TestingNetworking
{
    public class ProgramTests
    {
        /// <summary>
        /// Unwrapping TargetInvocationException lets the client's retry filter see the real
        /// SocketException.
        /// </summary>
        private static void Call(string name, params object[] args)
        {
            try
            {
                Type.GetType("TestingNetworking.Program, TestingNetworking").GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public async Task HostEchoesWhatConnectSends()
        {
            StringWriter output = new StringWriter();
            // Synchronized because host and client write concurrently.
            Console.SetOut(TextWriter.Synchronized(output));
            Task host = Task.Run(() => Call("Host"));
            Task client = Task.Run(() =>
            {
                // Retries until the host is listening
                for (int tries = 0; ; tries++)
                {
                    try
                    {
                        Call("Connect", "127.0.0.1");
                        return;
                    }
                    catch (System.Net.Sockets.SocketException) when (tries < 50)
                    {
                        // Attempts 0 to 49 are retried; the 51st failure escapes the filter and
                        // faults the client task.
                        Thread.Sleep(100);
                    }
                }
            });
            // Fails instead of hanging when a job breaks
            await Task.WhenAll(host, client).WaitAsync(TimeSpan.FromSeconds(10));
            // Counts across both tasks' output.
            Assert.Equal(2, Regex.Matches(output.ToString(), "Connection Verifies").Count);
        }
    }
}
