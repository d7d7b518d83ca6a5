/*
 * COM interface, under a fixed GUID, listing the operations KNmRcuen offers besides the Midas
 * members: choosing the server, logging in, generic and SQL requests, reading the server date and
 * several array-based calls. Arrays cross the COM boundary typed as Object.
 */
using System;
using System.Runtime.InteropServices;
namespace KNmRcuenBD
{
    [ComVisible(true),GuidAttribute("248A4A38-AA98-4438-B261-566CA65A8472")]
    public interface IKNmRcuen
    {
        void Set_Appserver(string pStServidor, string pStPuerto);
        Int32 ProgramLogin(Object p_data_in, out Object p_data_out, out string p_txtError);
        Int32 Generic(Object pDataIN, out Object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT);
        Int32 GenerarRMT(Object pDataIN);
        void AsignaEmpresa(object pDataIN);
        Int32 EjecutarSQL(Object pDataIN, out Object pDataOUT, out string pStError);

    }
}
