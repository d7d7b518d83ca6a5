using System;
using System.Runtime.InteropServices;
using Xunit;
namespace KNmRcuenBD.Tests
{
    public class KNmRcuenTests : IClassFixture<ServidorPrueba>
    {
        private readonly ServidorPrueba g_Servidor;

        public KNmRcuenTests(ServidorPrueba pServidor)
        {
            g_Servidor = pServidor;
        }

        [Fact]
        public void ProgramLogin_ConectaEIngresa()
        {
            var vKNmRcuen = new KNmRcuen();
            vKNmRcuen.Set_Appserver("localhost", g_Servidor.g_Puerto);
            object vDataOUT;
            string vStError;
            Assert.Equal(0, vKNmRcuen.ProgramLogin(new object[1] { "pepe" }, out vDataOUT, out vStError));
            Assert.Equal(new object[1] { "pepe" }, vDataOUT);
            Assert.Equal("", vStError);
            Assert.Equal(1, vKNmRcuen.ProgramLogin(new object[1] { "" }, out vDataOUT, out vStError));
            Assert.Equal("Usuario vacio: ingreso rechazado", vStError);
            vKNmRcuen.Dispose();
        }
    }
}
