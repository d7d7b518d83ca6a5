// The start: does the Delphi host's part. Usage: Example.exe SERVER PORT USER [COMPANY]
using System;
using KNmRcuenBD;
namespace Example
{
    public static class Program
    {
        /// <summary>
        /// args[0] to args[2] are read by index with no length check, so fewer than three arguments
        /// throws IndexOutOfRangeException; args[3], the company, is optional.
        /// </summary>
        public static void Main(string[] args)
        {
            var vKNmRcuen = new KNmRcuen();
            vKNmRcuen.Set_Appserver(args[0], args[1]);
            object vDataOUT;
            string vStError;
            var vResult = vKNmRcuen.ProgramLogin(new object[1] { args[2] }, out vDataOUT, out vStError);
            Console.WriteLine("ProgramLogin: " + vResult + " " + vStError);
            // The company is set and the server is queried only when ProgramLogin returns 0; any
            // other code is printed with its error text and the program ends.
            if (vResult == 0)
            {
                if (args.Length > 3)
                {
                    vKNmRcuen.AsignaEmpresa(new object[1] { args[3] });
                }
                Console.WriteLine("BuscarFechaServidor: " + vKNmRcuen.BuscarFechaServidor());
                Console.WriteLine("AS_GetProviderNames: " + vKNmRcuen.AS_GetProviderNames());
            }
            vKNmRcuen.Dispose();
        }
    }
}
