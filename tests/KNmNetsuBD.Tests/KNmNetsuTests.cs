using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmNetsuBD;
using Xunit;

namespace KNmNetsuBD.Tests
{
    /// <summary>
    /// Each test opens the app server stand-in in-process on a free loopback port and uses
    /// KNmNetsu as its COM caller does.
    /// </summary>
    public class KNmNetsuTests : IDisposable
    {
        readonly int port;
        ServiceHost host;
        readonly KNmNetsu netsu = new KNmNetsu();
        object datos;
        string error;

        public KNmNetsuTests()
        {
            // Port 0 lets the system pick a free port, and the listener stops at once so the
            // service host can bind that port.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            port = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            host = AppServer.Service.Open(port, "ana", "secreto");
            netsu.Set_Appserver("localhost", port.ToString());
        }

        public void Dispose()
        {
            // Aborts whichever host is current, which after Reiniciar is the reopened one.
            host.Abort();
        }

        void Ingresar()
        {
            Assert.Equal(0, netsu.ProgramLogin(new object[] { "ana", "secreto" }, out datos, out error));
        }

        void Reiniciar()
        {
            host.Close();
            host = AppServer.Service.Open(port, "ana", "secreto");
        }

        [Fact]
        public void ProgramLogin_Acepta_Rechaza_Y_SinServidor()
        {
            Ingresar();
            Assert.Equal(new object[] { "ana" }, datos);
            Assert.Equal("", error);

            Assert.Equal(1, netsu.ProgramLogin(new object[] { "ana", "mala" }, out datos, out error));
            Assert.Equal("Usuario o contraseña incorrectos", error);

            // With no server, login still returns 0, and the failure shows only as datos being 0
            // and error holding text.
            host.Close();
            Assert.Equal(0, netsu.ProgramLogin(new object[] { "ana", "secreto" }, out datos, out error));
            Assert.Equal(0, datos);
            Assert.NotEmpty(error);
        }

        [Fact]
        public void LlamadaSinIngresar_LanzaCOMExceptionConElTextoDelServidor()
        {
            COMException e = Assert.Throws<COMException>(() => netsu.BuscarFechaServidor());
            Assert.Contains("Debe iniciar sesión", e.Message);
        }

        [Fact]
        public void Generic_DevuelveLosItems_YEnvuelveDBNull()
        {
            Ingresar();
            Assert.Equal(2, netsu.Generic(new object[] { "a", 7 }, out datos));
            Assert.Equal(new object[] { "a", 7 }, datos);
            Assert.Equal(1, netsu.Generic(DBNull.Value, out datos));
            Assert.Equal(new object[] { "" }, datos);
        }

        [Fact]
        public void Fecha_Salidas_Paths_Y_RMT()
        {
            Ingresar();
            Assert.InRange(netsu.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

            TextWriter consola = Console.Out;
            StringWriter salida = new StringWriter();
            Console.SetOut(salida);
            try {
                netsu.ActualizarSalidas("NOM001");
            } finally {
                Console.SetOut(consola);
            }
            Assert.Contains("ActualizarSalidas NOM001", salida.ToString());

            netsu.BuscarPathProgramaArreglo(new object[] { "NOM001", "NOM002" }, "bin", "A", "ana", out datos);
            Assert.Equal(new object[] { "bin/NOM001", "bin/NOM002" }, datos);
            Assert.Equal(3, netsu.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL_UsaLaEmpresa_YRechazaSQLVacio()
        {
            Ingresar();
            // The company is kept in the server session and returned as the second item of each
            // EjecutarSQL result.
            netsu.AsignaEmpresa(new object[] { "01" });
            Assert.Equal(0, netsu.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            Assert.Equal(new object[] { "SELECT 1", "01" }, datos);
            Assert.Equal(1, netsu.EjecutarSQL(new object[] { "" }, out datos, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void Proveedores_GuardanYLeenElPaquete()
        {
            Ingresar();
            byte[] paquete = { 1, 2, 3 };
            object owner = null;
            int errores;
            Assert.Equal(DBNull.Value, netsu.AS_ApplyUpdates("Empleados", paquete, -1, out errores, ref owner));
            Assert.Equal(0, errores);

            int registros;
            // Params that go in as 5, or as DBNull.Value below, come back as an empty string.
            object parametros = 5;
            Assert.Equal(paquete, netsu.AS_GetRecords("Empleados", -1, out registros, 0, null, ref parametros, ref owner));
            Assert.Equal(1, registros);
            Assert.Equal("", parametros);
            parametros = DBNull.Value;
            netsu.AS_GetRecords("Empleados", -1, out registros, 0, "", ref parametros, ref owner);
            Assert.Equal("", parametros);

            // The packet store is static and shared by every test in the process, so other names
            // may be listed too, hence Contains.
            Assert.Contains("Empleados", ((string)netsu.AS_GetProviderNames()).Split(';'));
            Assert.Equal(paquete, netsu.AS_GetParams("Empleados", ref owner));
            // Answers with the item count, and DBNull.Value counts as one item.
            Assert.Equal(2, netsu.AS_DataRequest("Empleados", new object[] { "a", "b" }));
            Assert.Equal(1, netsu.AS_DataRequest("Empleados", DBNull.Value));
            Assert.Equal("fila", netsu.AS_RowRequest("Empleados", "fila", 0, ref owner));
        }

        [Fact]
        public void AS_Execute_DevuelveElComando_YRechazaElVacio()
        {
            Ingresar();
            object parametros = "", owner = null;
            netsu.AS_Execute("Empleados", "DELETE", ref parametros, ref owner);
            Assert.Equal("DELETE", owner);
            COMException e = Assert.Throws<COMException>(() => netsu.AS_Execute("Empleados", "", ref parametros, ref owner));
            Assert.Equal("No se indicó la instrucción a ejecutar", e.Message);
        }

        [Fact]
        public void TrasReiniciarElServidor_ReconectaYRepiteElIngreso()
        {
            Ingresar();
            Reiniciar();
            // Under Mono the first call after a restart times out: SQL and deltas are not sent again,
            // but the next call runs on the rebuilt channel with the replayed login.
            Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => netsu.EjecutarSQL(new object[] { "INSERT" }, out datos, out error)).Message);
            // This call is accepted, so the login reached the restarted server, and the SQL comes
            // back as the first item.
            Assert.Equal(0, netsu.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            Assert.Equal("SELECT 1", ((object[])datos)[0]);

            Reiniciar();
            object owner = null, parametros = "";
            int registros;
            // Packet 8 is not stored, since GetRecords below returns packet 9.
            Assert.Throws<COMException>(() => netsu.AS_ApplyUpdates("Reinicio", new byte[] { 8 }, -1, out registros, ref owner));
            Assert.Equal(DBNull.Value, netsu.AS_ApplyUpdates("Reinicio", new byte[] { 9 }, -1, out registros, ref owner));
            Reiniciar();
            Assert.Equal(new byte[] { 9 }, netsu.AS_GetRecords("Reinicio", -1, out registros, 0, "", ref parametros, ref owner));

            Reiniciar();
            Assert.Throws<COMException>(() => netsu.Generic(new object[] { "a" }, out datos));
            Reiniciar();
            Assert.Throws<COMException>(() => netsu.AS_Execute("Empleados", "DELETE", ref parametros, ref owner));
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            Ingresar();
            netsu.Dispose();
            Assert.Throws<COMException>(() => netsu.BuscarFechaServidor());
        }
    }
}
