/*
 * Runs each public call of KNmRcuen against the test server and checks the text the server echoes
 * back. That text names the operation, the session's user and company, and each argument as the
 * server formats it: strings quoted, arrays bracketed, null as null. All tests but two get a
 * logged-in client from ServidorPrueba.Conectar; the other two log in themselves or skip login.
 * Server faults, timeouts and calls after Dispose are all expected to reach the caller as
 * COMException.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
namespace KNmRcuenBD.Tests
{
    // A server for each test: Mono's net.tcp listener drops a new connection that it accepts while it closes an old one
    public class KNmRcuenTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts its own server process on
        /// its own port, and Dispose kills it.
        /// </summary>
        private readonly ServidorPrueba g_Servidor = new ServidorPrueba();

        public void Dispose()
        {
            g_Servidor.Dispose();
        }

        [Fact]
        public void ProgramLogin_ConectaEIngresaORechaza()
        {
            var vKNmRcuen = new KNmRcuen();
            vKNmRcuen.Set_Appserver("localhost", g_Servidor.g_Puerto);
            object vDataOUT;
            string vStError;
            Assert.Equal(0, vKNmRcuen.ProgramLogin(new object[1] { "pepe" }, out vDataOUT, out vStError));
            Assert.Equal(new object[1] { "pepe" }, vDataOUT);
            Assert.Equal("", vStError);
            // The same client logs in again with an empty user; the server rejects it with code 1,
            // and its error text is expected to come through unchanged.
            Assert.Equal(1, vKNmRcuen.ProgramLogin(new object[1] { "" }, out vDataOUT, out vStError));
            Assert.Equal("Usuario vacio: ingreso rechazado", vStError);
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void IAppServer_LeeDatos()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            // With no AsignaEmpresa call the company is still the server's initial empty string,
            // and with no arguments nothing follows the colon.
            Assert.Equal("AS_GetProviderNames usuario=pepe empresa=: ", vKNmRcuen.AS_GetProviderNames());
            object vOwnerData = "o";
            Assert.Equal("AS_GetParams usuario=pepe empresa=: 'prov', 'o'", vKNmRcuen.AS_GetParams("prov", ref vOwnerData));
            int vRecsOut;
            object vParams = new object[2] { "p1", 2 };
            vOwnerData = "o";
            // The server prints ProviderName, Count, Options, CommandText, Params and OwnerData in
            // that order and leaves out RecsOut; the two-element Params prints as ['p1', 2].
            var vObj = vKNmRcuen.AS_GetRecords("prov", 10, out vRecsOut, 0, "select", ref vParams, ref vOwnerData);
            Assert.Equal("AS_GetRecords usuario=pepe empresa=: 'prov', 10, 0, 'select', ['p1', 2], 'o'", vObj);
            // RecsOut is the length of the Params array the server received, 2 here.
            Assert.Equal(2, vRecsOut);
            // The server replaces Params with a one-element array holding its text, yet the caller
            // is expected to get back an empty string.
            Assert.Equal("", vParams);
            vOwnerData = "o";
            Assert.Equal("AS_RowRequest usuario=pepe empresa=: 'prov', 'fila', 3, 'o'", vKNmRcuen.AS_RowRequest("prov", "fila", 3, ref vOwnerData));
            Assert.Equal("AS_DataRequest usuario=pepe empresa=: 'prov', ['d1', 'd2']", vKNmRcuen.AS_DataRequest("prov", new object[2] { "d1", "d2" }));
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void IAppServer_ConvierteDBNullYNulos()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            int vRecsOut;
            object vParams = DBNull.Value;
            object vOwnerData = "o";
            // DBNull.Value for Params and null for CommandText are expected to reach the server as
            // [''] and '', as the echoed text shows.
            var vObj = vKNmRcuen.AS_GetRecords("prov", 10, out vRecsOut, 0, null, ref vParams, ref vOwnerData);
            Assert.Equal("AS_GetRecords usuario=pepe empresa=: 'prov', 10, 0, '', [''], 'o'", vObj);
            Assert.Equal("", vParams);
            Assert.Equal("AS_DataRequest usuario=pepe empresa=: 'prov', ['']", vKNmRcuen.AS_DataRequest("prov", DBNull.Value));
            object vDataOUT;
            // Recibir takes params object[], so an object[] passed alone is spread into separate
            // arguments: the DBNull input reaches Generic as one empty string, printed as '' with
            // no brackets, and Generic returns that count, 1.
            Assert.Equal(1, vKNmRcuen.Generic(DBNull.Value, out vDataOUT));
            Assert.Equal(new object[1] { "Generic usuario=pepe empresa=: ''" }, vDataOUT);
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void IAppServer_EscribeDatos()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            int vErrorCount;
            object vOwnerData = "o";
            // The server returns null and puts its text in OwnerData; the caller is expected to
            // see DBNull.Value as the result, the text in OwnerData and ErrorCount 0.
            Assert.Equal(DBNull.Value, vKNmRcuen.AS_ApplyUpdates("prov", "delta", 5, out vErrorCount, ref vOwnerData));
            Assert.Equal(0, vErrorCount);
            Assert.Equal("AS_ApplyUpdates usuario=pepe empresa=: 'prov', 'delta', 5, 'o'", vOwnerData);
            object vParams = "p";
            vOwnerData = "o";
            vKNmRcuen.AS_Execute("prov", "cmd", ref vParams, ref vOwnerData);
            // AS_Execute writes the echoed text into Params and copies it to OwnerData, so both
            // come back equal.
            Assert.Equal("AS_Execute usuario=pepe empresa=: 'prov', 'cmd', 'p', 'o'", vParams);
            Assert.Equal(vParams, vOwnerData);
            // From here on, this client's calls time out after 1 s while the server is frozen for
            // 3 s. This call therefore fails as a COMException. Recibio then waits for the resumed
            // server to print it, and Contar checks it was printed once.
            g_Servidor.Pausar(vKNmRcuen);
            Assert.Throws<COMException>(() => vKNmRcuen.AS_ApplyUpdates("prov", "demorado", 5, out vErrorCount, ref vOwnerData));
            Assert.True(g_Servidor.Recibio("AS_ApplyUpdates('prov', 'demorado'"));
            Assert.Equal(1, g_Servidor.Contar("AS_ApplyUpdates('prov', 'demorado'"));
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void Generic_DevuelveCodigoYDatos()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            object vDataOUT;
            // Both inputs are spread into Recibir's params, so they print as 'a', 1 without
            // brackets, and Generic returns their count, 2.
            Assert.Equal(2, vKNmRcuen.Generic(new object[2] { "a", 1 }, out vDataOUT));
            Assert.Equal(new object[1] { "Generic usuario=pepe empresa=: 'a', 1" }, vDataOUT);
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFecha()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            // The server answers with its own DateTime.Now; both processes run on this machine, so
            // a minute each way is allowed.
            Assert.InRange(vKNmRcuen.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void ActualizarSalidas_LlegaAlServidor()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            // ActualizarSalidas returns nothing, so the test reads the server's log line instead:
            // the operation name followed by its arguments in parentheses.
            vKNmRcuen.ActualizarSalidas("P01");
            Assert.True(g_Servidor.Recibio("ActualizarSalidas('P01')"));
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveDatos()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            object vDataOUT;
            // pArrPrograma is not passed alone to Recibir, so it prints bracketed as ['KNm'],
            // followed by the three quoted strings.
            vKNmRcuen.BuscarPathProgramaArreglo(new object[1] { "KNm" }, "par", "A", "U1", out vDataOUT);
            Assert.Equal(new object[1] { "BuscarPathProgramaArreglo usuario=pepe empresa=: ['KNm'], 'par', 'A', 'U1'" }, vDataOUT);
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void GenerarRMT_DevuelveCodigo()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            // The test server's GenerarRMT returns the count of inputs, so three inputs give 3.
            Assert.Equal(3, vKNmRcuen.GenerarRMT(new object[3] { 1, 2, 3 }));
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void AsignaEmpresa_QuedaEnLaSesion()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            // AsignaEmpresa stores the company in this client's server session, so later calls on
            // the same client echo empresa=EMP01.
            vKNmRcuen.AsignaEmpresa(new object[1] { "EMP01" });
            Assert.Equal("AS_GetProviderNames usuario=pepe empresa=EMP01: ", vKNmRcuen.AS_GetProviderNames());
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void EjecutarSQL_DevuelveCodigoDatosYError()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            object vDataOUT;
            string vStError;
            // EjecutarSQL returns the count of inputs, 1, with the echoed text in pDataOUT and an
            // empty error.
            Assert.Equal(1, vKNmRcuen.EjecutarSQL(new object[1] { "select 1" }, out vDataOUT, out vStError));
            Assert.Equal(new object[1] { "EjecutarSQL usuario=pepe empresa=: 'select 1'" }, vDataOUT);
            Assert.Equal("", vStError);
            // As in IAppServer_EscribeDatos, the paused call times out as a COMException yet still
            // reaches the server once it resumes.
            g_Servidor.Pausar(vKNmRcuen);
            Assert.Throws<COMException>(() => vKNmRcuen.EjecutarSQL(new object[1] { "demorado" }, out vDataOUT, out vStError));
            Assert.True(g_Servidor.Recibio("EjecutarSQL('demorado')"));
            Assert.Equal(1, g_Servidor.Contar("EjecutarSQL('demorado')"));
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void FalloDelServidor_LlegaComoCOMException()
        {
            // There is no ProgramLogin here. The server throws a FaultException for any call of a
            // session without a user, and its text is expected as the COMException message.
            var vKNmRcuen = new KNmRcuen();
            vKNmRcuen.Set_Appserver("localhost", g_Servidor.g_Puerto);
            var vError = Assert.Throws<COMException>(() => vKNmRcuen.AS_GetProviderNames());
            Assert.Equal("La sesion no ha ingresado: AS_GetProviderNames requiere ProgramLogin", vError.Message);
            vKNmRcuen.Dispose();
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            var vKNmRcuen = g_Servidor.Conectar("pepe");
            // After Dispose, the next call is expected to fail as a COMException whose message
            // names ObjectDisposedException.
            vKNmRcuen.Dispose();
            object vDataOUT;
            var vError = Assert.Throws<COMException>(() => vKNmRcuen.Generic(new object[1] { "a" }, out vDataOUT));
            Assert.Contains("ObjectDisposedException", vError.Message);
        }
    }
}
