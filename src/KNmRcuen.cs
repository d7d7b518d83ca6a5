/*
 * Lets a COM caller use a WCF service: each Midas IAppServer member and each IKNmRcuen operation
 * is passed to the service channel in com, and service failures are turned into COMException.
 * Set_Appserver has to run before any other call, because it is the only place the channel is
 * created. ProgramLogin keeps its input so that InicializaServer can build a new channel and log
 * in again with the same data. Some methods reconnect and retry once after a communication
 * failure, some reconnect and still throw, and the rest only rethrow. Dispose closes the current
 * channel, or aborts it if it has faulted.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmRcuenBD.ServiceReference;
using KactusDiscovery;
namespace KNmRcuenBD
{
    /// <summary>
    /// AutoDual exposes the class members to COM directly, and the ProgId is the name COM clients
    /// use to create the object.
    /// </summary>
    [ComVisible(true),
    ClassInterface(ClassInterfaceType.AutoDual),
    Guid("945D38DD-7EE1-413A-B0C1-0726CDB57139"),
    ProgId("KNmRcuenBD.KNmRcuen")]

    public class KNmRcuen : IKNmRcuen, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Service proxy used by every forwarding method; it is null until Set_Appserver runs and
        /// gets a new instance on every reconnect.
        /// </summary>
        private IDataBridgeService com;
        /// <summary>
        /// Last login input, stored by ProgramLogin so that InicializaServer can log in again on a
        /// new channel.
        /// </summary>
        private Object g_data_in;
        /// <summary>
        /// Filled by the login that InicializaServer repeats; nothing else reads it.
        /// </summary>
        private Object g_data_out;
        /// <summary>
        /// Error text from the repeated login, used as the COMException message when that login
        /// returns 1.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, kept so InicializaServer can reconnect
        /// to the same endpoint.
        /// </summary>
        private string g_Servidor;
        private string g_Puerto;
        
        public KNmRcuen()
        {
        }

        
         /// <summary>
         /// Builds a new channel to the stored endpoint and repeats the login. Only a result of 1
         /// counts as failure. ProgramLogin returns 0 on communication or timeout errors, so in
         /// those cases this method returns normally and the caller's retry goes ahead on the new
         /// channel.
         /// </summary>
         private void InicializaServer()
        {
            Set_Appserver(g_Servidor, g_Puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Stores the endpoint before creating the channel so that later reconnects use the same
        /// values. A new proxy replaces com on every call.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            g_Servidor = pStServidor;
            g_Puerto = pStPuerto;

            com = new ServiceWrapper<IDataBridgeService>(pStServidor, pStPuerto).Channel;
       }

        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// If the service returns null, the method returns DBNull.Value so the COM caller gets a
        /// database null. A communication failure causes one reconnect and retry. A timeout causes
        /// a reconnect, but the call still fails with the inactivity message.
        /// </summary>
        public Object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref Object OwnerData)
        {
            object obj;
            try
            {
                obj = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj == null)
                {
                    return DBNull.Value;
                }
                return obj;
            }
            catch (FaultException Exception)
            {
                throw new COMException("" + Exception.Message);
            }
            catch (CommunicationException )
            {
                // The retry runs inside the catch block, so an exception it raises is not caught
                // by the later catch clauses and reaches the caller unwrapped.
                InicializaServer();
                object obj1 = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj1 == null)
                {
                    return DBNull.Value;
                }
                return obj1;
            }
            catch (TimeoutException Exception)
            {
                // Reconnecting before throwing means the caller's next call uses a fresh,
                // logged-in channel.
                InicializaServer();
                throw new COMException("" + Exception.GetType().FullName + g_MensajeInactividad);
            }   
            catch (Exception Exception)
            {
                    throw new COMException("" + Exception.GetType().FullName + Exception.Message);
            }
        }

        /// <summary>
        /// The service takes an object[] for Params, so the input is normalised first. A null
        /// CommandText becomes "". A DBNull Params becomes "", which is then wrapped to give {""}.
        /// Any other value that is not an array is wrapped in a one-element array, and an object[]
        /// is passed as it is. Unlike most methods here, a timeout also reconnects and retries.
        /// </summary>
        public Object AS_GetRecords(string ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, string CommandText, ref Object Params, ref Object OwnerData)
        {
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is DBNull)
            {
                Params = "";
            }
            object[] vParams;
            if (Params is object[] && !(Params is DBNull))
            {
                vParams = ((object[])Params);
            }
            else
            {
                vParams = new object[1] { Params};
            }
            try
            {
                // vParams is passed by ref, but its new contents are not copied back. After a
                // successful call, Params is always "".
                object obj = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
                Params = "";
                return obj;
            }
            catch (FaultException Exception)
            {
                throw new COMException("" + Exception.Message);
            }
            catch (CommunicationException)
			{
                InicializaServer();
                object obj1 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
                Params = "";
                return obj1;
			}
            catch (TimeoutException)
            {
                InicializaServer();
                object obj1 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref vParams, ref OwnerData);
                Params = "";
                return obj1;
            }
            catch (Exception Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + Exception.Message);
            }
        }

        /// <summary>
        /// The input is converted before the try block. DBNull becomes {""}, and any other value is
        /// cast to object[]. A value that is not an array therefore raises InvalidCastException,
        /// which is not wrapped in COMException. A null input stays null.
        /// </summary>
        public Object AS_DataRequest(string ProviderName, Object Data)
        {
            object[] vDataIN;
            if (!(Data is DBNull))
            {
                vDataIN = ((object[])Data);
            }
            else
            {
                vDataIN = new object[1] { "" };
            }
            try
            {
                    return com.AS_DataRequest(ProviderName, vDataIN);
            }
            catch (FaultException Exception)
            {
                throw new COMException("" + Exception.Message);
            }
            catch (CommunicationException )
            {
                // Only communication failures are retried. A timeout reports the inactivity
                // message without reconnecting.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, vDataIN);
            }
            catch (TimeoutException Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + Exception.Message);
            }
        }

        /// <summary>
        /// This method and the next two use the same pattern: a fault passes on its message, a
        /// communication failure reconnects and retries once, and a timeout reports the inactivity
        /// message with no reconnect.
        /// </summary>
        public Object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException Exception)
            {
                throw new COMException("" + Exception.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + Exception.Message);
            }
        }

        public Object AS_GetParams(string ProviderName, ref Object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException Exception)
            {
                throw new COMException("" + Exception.Message);
            }
            catch (CommunicationException )
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + Exception.Message);
            }
        }

        public Object AS_RowRequest(string ProviderName, Object Row, Int32 RequestType, ref Object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException Exception)
            {
                throw new COMException("" + Exception.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + Exception.Message);
            }
        }

        /// <summary>
        /// Neither reconnects nor retries. A communication failure becomes a COMException holding
        /// just its message, and Params and OwnerData keep whatever the service set.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref Object Params, ref Object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException Exception)
            {
                throw new COMException("" + Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                throw new COMException("" + Exception.Message);
            }
            catch (TimeoutException Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException("" + Exception.GetType().FullName + Exception.Message);
            }
        }

        /// <summary>
        /// The input is stored before the cast and the call, so a later reconnect repeats this
        /// login even if this attempt failed. A value that is not an array fails inside the try
        /// block and becomes a COMException.
        /// </summary>
        public Int32 ProgramLogin(Object p_data_in, out Object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] pDataIN = ((object[])p_data_in);
                object[] pDataOUT;
                var vResult = com.ProgramLogin(pDataIN, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return vResult;
            }
            catch (FaultException Exception)
            {
                throw new COMException(Exception.Message);
            }
            catch (CommunicationException e)
			{
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
			}
            catch (TimeoutException TimeOut)
            {
                p_data_out = 0;
                p_txtError = TimeOut.Message;
                return 0;
            }
            catch (Exception Exception)
            {
                throw new COMException(Exception.Message);
            }
        }

        /// <summary>
        /// DBNull input becomes {""}. Any other value is cast outside the try block, so a value
        /// that is not an array raises an unwrapped InvalidCastException. Communication errors and
        /// timeouts are reported the same way, with no reconnect.
        /// </summary>
        public Int32 Generic(Object pDataIN, out Object pDataOUT)
        {
            object[] vDataIN;
            if (pDataIN is DBNull)
            {
                vDataIN = new object[1] { "" };
            }
            else
            {
                vDataIN = ((object[])pDataIN);
            }
            try
            {
                object[] vDataOUT;
                var vResult = com.Generic(vDataIN, out vDataOUT);
                pDataOUT = vDataOUT;
                return vResult;
            }
            catch (FaultException Exception)
            {
                throw new COMException(Exception.Message);
            }
            catch (CommunicationException x)
            {
                throw new COMException(x.GetType().FullName + g_MensajeInactividad);
            }
            catch (TimeoutException x)
            {
                throw new COMException(x.GetType().FullName + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException(Exception.GetType().FullName + Exception.Message);
            }
        }

        /// <summary>
        /// From here to GenerarRMT and AsignaEmpresa, no reconnect happens. The messages put two
        /// spaces between the exception type name and the text, and casts of the input are inside
        /// the try block, so a bad input becomes a COMException.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException Exception)
            {
                throw new COMException(Exception.Message);
            }
            catch (CommunicationException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException Exception)
            {
                throw new COMException(Exception.Message);
            }
            catch (CommunicationException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }
        }

        /// <summary>
        /// The service fills vDataOUT, and it is returned as pDataOUT only if the call succeeds.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT)
        {
            try
            {
                object[] vDataIN = ((object[])pArrPrograma);
                object[] vDataOUT;
                com.BuscarPathProgramaArreglo(vDataIN, pStParams , pStTipUsua, pStCodUsua, out vDataOUT);
                pDataOUT = vDataOUT;
            }
            catch (FaultException Exception)
            {
                throw new COMException(Exception.Message);
            }
            catch (CommunicationException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }
        }

        public Int32 GenerarRMT(Object pDataIN)
        {
            try
            {
                object[] vDataIN = ((object[])pDataIN);
                return com.GenerarRMT(vDataIN);
            }
            catch (FaultException Exception)
            {
                throw new COMException(Exception.Message);
            }
            catch (CommunicationException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }
        }

        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                object[] vDataIN = ((object[])pDataIN);
                com.AsignaEmpresa(vDataIN);
            }
            catch (FaultException Exception)
            {
                throw new COMException(Exception.Message);
            }
            catch (CommunicationException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (TimeoutException x)
            {
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }
        }

        /// <summary>
        /// A communication failure causes a reconnect and one retry. A timeout causes a reconnect
        /// and then throws, so only the caller's next call uses the new channel.
        /// </summary>
        public Int32 EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError)
        {
            try
            {
                object[] vDataIN = ((object[])pDataIN);
                object[] vDataOUT;
                var vResult = com.EjecutarSQL(vDataIN, out vDataOUT, out pStError);
                pDataOUT = vDataOUT;
                return vResult;
            }
            catch (FaultException Exception)
            {
                throw new COMException(Exception.Message);
            }
            catch (CommunicationException )
            {
                InicializaServer();
                // vDataIN from the try block is out of scope here, so the input is cast again
                // before the retry.
                object[] vDataIN = ((object[])pDataIN);
                object[] vDataOUT;
                var vResult = com.EjecutarSQL(vDataIN, out vDataOUT, out pStError);
                pDataOUT = vDataOUT;
                return vResult;
            }
            catch (TimeoutException x)
            {
                InicializaServer();
                throw new COMException(x.GetType().FullName + "  " + g_MensajeInactividad);
            }
            catch (Exception Exception)
            {
                throw new COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }
        }

        /// <summary>
        /// Only the current channel is released. A faulted WCF channel is aborted, because calling
        /// Close on it would throw.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
			{
                if (((IClientChannel)com).State == CommunicationState.Faulted){
                    ((IClientChannel)com).Abort();
                }else{
				((IClientChannel)com).Close();
                }
			}
        }

        /// <summary>
        /// Spanish message shown to the user, saying the inactivity time has been exceeded and
        /// asking them to log in again. Most methods append it after the exception type name for
        /// communication and timeout failures.
        /// </summary>
        string g_MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
    }
}
