/*
 * Logs in to the app server named on the command line through KNmNetsu, makes one call of several
 * kinds and prints each result. A rejected login prints the error text and exits with 1. Otherwise
 * the program disposes the component and exits with 0.
 */
using System;
using System.Text;
using KNmNetsuBD;

namespace Example
{
    /// <summary>
    /// Does the COM client's part: Example.exe HOST PORT USER PASSWORD
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            KNmNetsu netsu = new KNmNetsu();
            netsu.Set_Appserver(args[0], args[1]);
            object datos;
            string error;
            if (netsu.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error) == 1) {
                Console.WriteLine(error);
                return 1;
            }
            Console.WriteLine("Fecha del servidor: " + netsu.BuscarFechaServidor());
            netsu.AsignaEmpresa(new object[] { "01" });
            netsu.EjecutarSQL(new object[] { "SELECT * FROM EMPLEADOS" }, out datos, out error);
            // The cast assumes EjecutarSQL filled datos with an object array.
            Console.WriteLine("EjecutarSQL: " + string.Join(", ", (object[])datos));
            object owner = null;
            int errores;
            // -1 goes in as MaxErrors, and owner is passed by reference, so the call may replace
            // it.
            netsu.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes("paquete"), -1, out errores, ref owner);
            Console.WriteLine("AS_ApplyUpdates: " + errores + " errores");
            int registros;
            object parametros = DBNull.Value;
            object paquete = netsu.AS_GetRecords("Empleados", -1, out registros, 0, "", ref parametros, ref owner);
            // The cast assumes the packet comes back as a byte array.
            Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])paquete));
            Console.WriteLine("AS_GetProviderNames: " + netsu.AS_GetProviderNames());
            netsu.Dispose();
            return 0;
        }
    }
}
