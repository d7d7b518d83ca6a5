// Stand-in for Borland's MIDAS type library interop (Midas.IAppServer), which the Delphi side registers
// and no package registry serves: the interface alone, with the seven AS_ members as KNmRcuen implements them.
using System;
namespace Midas
{
    public interface IAppServer
    {
        Object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref Object OwnerData);
        Object AS_GetRecords(string ProviderName, Int32 Count, out Int32 RecsOut, Int32 Options, string CommandText, ref Object Params, ref Object OwnerData);
        Object AS_DataRequest(string ProviderName, Object Data);
        Object AS_GetProviderNames();
        Object AS_GetParams(string ProviderName, ref Object OwnerData);
        Object AS_RowRequest(string ProviderName, Object Row, Int32 RequestType, ref Object OwnerData);
        void AS_Execute(string ProviderName, string CommandText, ref Object Params, ref Object OwnerData);
    }
}
