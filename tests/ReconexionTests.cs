/*
 * Restarts the test server on the same port three times under one client. It checks that after the
 * first two lost sessions the client keeps working as the logged-in user, and that after the third
 * it reports inactivity instead.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
namespace KNmRcuenBD.Tests
{
    public class ReconexionTests
    {
        [Fact]
        public void SesionPerdida_ReingresaOAvisaInactividad()
        {
            using (var vServidor = new ServidorPrueba())
            {
                var vKNmRcuen = vServidor.Conectar("pepe");
                // The restarted server has no user for the new session and would reject the call,
                // so the echoed usuario=pepe shows the client logged in again.
                vServidor.Detener();
                vServidor.Iniciar();
                int vRecsOut;
                object vParams = "x";
                object vOwnerData = "o";
                var vObj = vKNmRcuen.AS_GetRecords("prov", 1, out vRecsOut, 0, "sel", ref vParams, ref vOwnerData);
                Assert.StartsWith("AS_GetRecords usuario=pepe", (string)vObj);
                vServidor.Detener();
                vServidor.Iniciar();
                object vDataOUT;
                string vStError;
                // Mono reports the lost connection as a TimeoutException: the session is rebuilt, the command is not sent again
                Assert.Throws<COMException>(() => vKNmRcuen.EjecutarSQL(new object[1] { "select" }, out vDataOUT, out vStError));
                Assert.Equal(1, vKNmRcuen.EjecutarSQL(new object[1] { "select" }, out vDataOUT, out vStError));
                Assert.StartsWith("EjecutarSQL usuario=pepe", (string)((object[])vDataOUT)[0]);
                vServidor.Detener();
                vServidor.Iniciar();
                // After the third restart, the same kind of call is expected to fail with the
                // inactivity message instead of rebuilding the session.
                var vError = Assert.Throws<COMException>(() => vKNmRcuen.Generic(new object[1] { "a" }, out vDataOUT));
                Assert.Contains("El tiempo de inactividad ha sido superado", vError.Message);
                vKNmRcuen.Dispose();
            }
        }
    }
}
