// Stand-in for the app server: not its business logic, only answers computed from what each call
// sends, so that KNmNetsuBD's code can run. Start: AppServer.exe PORT USER PASSWORD
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using KNmNetsuBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Service : IAppServerService
    {
        static string User, Password;
        // Provider name to data packet, shared by every session.
        static readonly Dictionary<string, object> Paquetes = new Dictionary<string, object>();
        string usuario;
        object empresa;

        public static ServiceHost Open(int port, string user, string password)
        {
            User = user;
            Password = password;
            ServiceHost host = new ServiceHost(typeof(Service), new Uri("net.tcp://localhost:" + port + "/"));
            host.AddServiceEndpoint(typeof(IAppServerService), new NetTcpBinding(SecurityMode.None), "");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            Open(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("Escuchando en net.tcp://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        void Llamada(string operacion, object argumento)
        {
            Console.WriteLine(operacion + " " + argumento);
            if (usuario == null)
                throw new FaultException("Debe iniciar sesión antes de llamar a " + operacion);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Console.WriteLine("ProgramLogin " + pDataIN[0]);
            if (Equals(pDataIN[0], User) && Equals(pDataIN[1], Password)) {
                usuario = User;
                pDataOUT = new object[] { User };
                pStError = "";
                return 0;
            }
            pDataOUT = new object[0];
            pStError = "Usuario o contraseña incorrectos";
            return 1;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Llamada("Generic", pDataIN.Length);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Llamada("BuscarFechaServidor", "");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Llamada("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Llamada("BuscarPathProgramaArreglo", pArrPrograma.Length);
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++)
                pDataOUT[i] = pStParams + "/" + pArrPrograma[i];
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Llamada("GenerarRMT", pDataIN.Length);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Llamada("AsignaEmpresa", pDataIN[0]);
            empresa = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Llamada("EjecutarSQL", pDataIN[0]);
            if (string.IsNullOrEmpty(pDataIN[0] as string)) {
                pDataOUT = new object[0];
                pStError = "La instrucción SQL está vacía";
                return 1;
            }
            pDataOUT = new object[] { pDataIN[0], empresa };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Llamada("AS_ApplyUpdates", ProviderName);
            lock (Paquetes) Paquetes[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Llamada("AS_GetRecords", ProviderName);
            object paquete = Paquete(ProviderName);
            RecsOut = (paquete == null) ? 0 : 1;
            return paquete;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Llamada("AS_DataRequest", ProviderName);
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Llamada("AS_GetProviderNames", "");
            lock (Paquetes) return string.Join(";", Paquetes.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Llamada("AS_GetParams", ProviderName);
            return Paquete(ProviderName);
        }

        static object Paquete(string ProviderName)
        {
            object paquete;
            lock (Paquetes) Paquetes.TryGetValue(ProviderName, out paquete);
            return paquete;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Llamada("AS_RowRequest", ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Llamada("AS_Execute", CommandText);
            if (string.IsNullOrEmpty(CommandText))
                throw new FaultException("No se indicó la instrucción a ejecutar");
            OwnerData = CommandText;
        }
    }
}
