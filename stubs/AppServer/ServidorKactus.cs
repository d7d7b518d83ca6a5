// Stand-in for the Kactus application server, which can't be had here: it hosts IDataBridgeService (the contract
// of src/Service_References) at net.tcp://localhost:PORT/KNmRcuenWCF, prints each call it receives and answers
// with texts built from what it received. Usage: AppServer.exe PORT; it runs until its standard input ends.
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using KNmRcuenBD.ServiceReference;
namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorKactus : IDataBridgeService
    {
        private string g_Usuario;
        private string g_Empresa = "";

        public static void Main(string[] args)
        {
            var vHost = new ServiceHost(typeof(ServidorKactus));
            var vDireccion = "net.tcp://localhost:" + args[0] + "/KNmRcuenWCF";
            vHost.AddServiceEndpoint(typeof(IDataBridgeService), new NetTcpBinding(SecurityMode.None), vDireccion);
            vHost.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = 100, MaxConcurrentCalls = 100 });
            vHost.Open();
            Console.WriteLine("Escuchando en " + vDireccion);
            while (Console.ReadLine() != null)
            {
            }
            vHost.Abort();
        }

        private string Recibir(string pStOperacion, params object[] pArgs)
        {
            var vArgs = string.Join(", ", pArgs.Select(Valor));
            Console.WriteLine(pStOperacion + "(" + vArgs + ")");
            if (g_Usuario == null && pStOperacion != "ProgramLogin")
            {
                throw new FaultException("La sesion no ha ingresado: " + pStOperacion + " requiere ProgramLogin");
            }
            return pStOperacion + " usuario=" + g_Usuario + " empresa=" + g_Empresa + ": " + vArgs;
        }

        private static string Valor(object pValor)
        {
            if (pValor == null)
            {
                return "null";
            }
            if (pValor is string)
            {
                return "'" + pValor + "'";
            }
            var vArreglo = pValor as object[];
            return vArreglo == null ? Convert.ToString(pValor) : "[" + string.Join(", ", vArreglo.Select(Valor)) + "]";
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            OwnerData = Recibir("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            var vTexto = Recibir("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params.Length;
            Params = new object[1] { vTexto };
            OwnerData = vTexto;
            return vTexto;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return Recibir("AS_DataRequest", ProviderName, Data);
        }

        public object AS_GetProviderNames()
        {
            return Recibir("AS_GetProviderNames");
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            OwnerData = Recibir("AS_GetParams", ProviderName, OwnerData);
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            OwnerData = Recibir("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return OwnerData;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Params = Recibir("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            OwnerData = Params;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Recibir("ProgramLogin", pDataIN);
            var vUsuario = Convert.ToString(pDataIN[0]);
            if (vUsuario == "")
            {
                pDataOUT = new object[0];
                pStError = "Usuario vacio: ingreso rechazado";
                return 1;
            }
            g_Usuario = vUsuario;
            pDataOUT = new object[1] { vUsuario };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = new object[1] { Recibir("Generic", pDataIN) };
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Recibir("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Recibir("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = new object[1] { Recibir("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua) };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Recibir("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Recibir("AsignaEmpresa", pDataIN);
            g_Empresa = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[1] { Recibir("EjecutarSQL", pDataIN) };
            pStError = "";
            return pDataIN.Length;
        }
    }
}
