/*
 * Declares the COM-visible contract, fixed by its GUID, through which COM clients pick a server,
 * log in and then make calls. Untyped object parameters carry COM variants, which the implementing
 * class casts to object arrays before forwarding them.
 */
using System;
using System.Runtime.InteropServices;
using Midas;

namespace KNmNetsuBD
{
    [ComVisible(true)]
    [Guid("890E1B28-0423-4EA3-80B3-85CAABF29B00")]
    public interface IKNmNetsu
    {
        void Set_Appserver(string host,string port);
        int ProgramLogin( object p_data_in,out object p_data_out ,out string p_txtError );
        int Generic( object pDataIN, out object pDataOUT );
        DateTime BuscarFechaServidor();
        void ActualizarSalidas( string pStCodProg );
        void BuscarPathProgramaArreglo( object pArrPrograma,String pStParams, String pStTipUsua, String pStCodUsua ,out object pDataOUT );
        int GenerarRMT( object pDataIN );
        void AsignaEmpresa( object pDataIN );
        int EjecutarSQL( object pDataIN,out object pDataOUT,out string pStError  );
    }
}
