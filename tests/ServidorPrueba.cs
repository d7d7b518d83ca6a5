// Starts the stand-in server of stubs/AppServer (AppServer.exe PORT) under mono on a free loopback port.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
namespace KNmRcuenBD.Tests
{
    /// <summary>
    /// Owns one server process at a time on a fixed port and collects every line it prints, so
    /// tests can wait for or count the calls it received.
    /// </summary>
    public class ServidorPrueba : IDisposable
    {
        public readonly string g_Puerto;
        private readonly List<string> g_Lineas = new List<string>();
        private Process g_Proceso;

        public ServidorPrueba()
        {
            // Binding to port 0 lets the system pick a free loopback port. The listener is stopped
            // so the server process can bind that port, and every Iniciar reuses it.
            var vListener = new TcpListener(IPAddress.Loopback, 0);
            vListener.Start();
            g_Puerto = ((IPEndPoint)vListener.LocalEndpoint).Port.ToString();
            vListener.Stop();
            Iniciar();
        }

        public void Iniciar()
        {
            // Clearing first makes Recibio and Contar see only lines of the process started now.
            lock (g_Lineas) g_Lineas.Clear();
            // Standard input is redirected and left open, so the server's ReadLine loop keeps it
            // running until it is killed; standard output is redirected for the reader thread
            // below.
            var vInfo = new ProcessStartInfo("mono", "AppServer.exe " + g_Puerto)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            };
            g_Proceso = Process.Start(vInfo);
            var vSalida = g_Proceso.StandardOutput;
            new Thread(() =>
            {
                string vLinea;
                while ((vLinea = vSalida.ReadLine()) != null)
                {
                    lock (g_Lineas) g_Lineas.Add(vLinea);
                }
            }) { IsBackground = true }.Start();
            // Blocks until the server prints its listening line, or about 10 s pass.
            Recibio("Escuchando en");
        }

        public bool Recibio(string pStLinea)
        {
            // Polls 100 times at 100 ms, so it gives up with false after about 10 s.
            for (var i = 0; i < 100; i++)
            {
                if (Contar(pStLinea) > 0) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public int Contar(string pStLinea)
        {
            // Matches by prefix, so "EjecutarSQL('demorado')" matches the printed line of that
            // call. The lock is needed because the reader thread adds lines at the same time.
            lock (g_Lineas) return g_Lineas.FindAll(l => l.StartsWith(pStLinea)).Count;
        }

        // Stops the server for 3 s; the next call of pKNmRcuen times out after 1 s and the server runs it when it resumes.
        public void Pausar(KNmRcuen pKNmRcuen)
        {
            // Reads the client's private field com by reflection as an IContextChannel; the 1 s
            // timeout stays in force for every later call of that client.
            var vCanal = (IContextChannel)typeof(KNmRcuen).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pKNmRcuen);
            vCanal.OperationTimeout = TimeSpan.FromSeconds(1);
            var vId = g_Proceso.Id;
            // kill -STOP freezes the process without closing its sockets, and kill -CONT resumes
            // it. The id is captured so the resume reaches this process even if Iniciar replaces
            // g_Proceso.
            Process.Start("kill", "-STOP " + vId).WaitForExit();
            new Thread(() =>
            {
                Thread.Sleep(3000);
                Process.Start("kill", "-CONT " + vId).WaitForExit();
            }) { IsBackground = true }.Start();
        }

        public KNmRcuen Conectar(string pStUsuario)
        {
            var vKNmRcuen = new KNmRcuen();
            vKNmRcuen.Set_Appserver("localhost", g_Puerto);
            object vDataOUT;
            string vStError;
            // The login result is ignored; the test server accepts any non-empty user.
            vKNmRcuen.ProgramLogin(new object[1] { pStUsuario }, out vDataOUT, out vStError);
            return vKNmRcuen;
        }

        public void Detener()
        {
            // Waiting for exit means the old process is gone before a following Iniciar starts a
            // new one on the same port.
            g_Proceso.Kill();
            g_Proceso.WaitForExit();
        }

        public void Dispose()
        {
            Detener();
        }
    }
}
