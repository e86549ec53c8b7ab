/*
 * Bridges COM callers to a sessionful WCF service. The remote-call methods cast COM variants into
 * the contract's array shapes, call the channel held in com, and mostly turn failures into
 * COMException so COM sees an error result. Set_Appserver must run first, because it builds the
 * channel and stores host and port. ProgramLogin then stores the login payload, and together these
 * let InicializaServer rebuild the channel and log in again after a CommunicationException, after
 * which several methods repeat the call once. Dispose closes the channel, or aborts it when it is
 * faulted.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;

namespace KNmNetsuBD
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("78DFCA7C-7A48-40EA-ACC3-8530B6C3BDE2")]
    [ProgId("KNmNetsuBD.KNmNetsu")]
    public class KNmNetsu : IKNmNetsu, IAppServer, IDisposable
    {
        /// <summary>
        /// User-facing Spanish text put after the exception type name for timeouts and
        /// communication failures; some methods insert two spaces between them and some insert
        /// none.
        /// </summary>
        private String MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Null until Set_Appserver runs, so a remote call made earlier fails with a
        /// NullReferenceException inside its try and surfaces as a COMException.
        /// </summary>
        ServiceReference.IAppServerService com;

        /// <summary>
        /// COM creation by ProgId needs a public parameterless constructor; no channel exists yet.
        /// </summary>
        public KNmNetsu()
        {
        }
        /// <summary>
        /// Rebuilds the channel from the stored g_host/g_port and replays the last login
        /// payload, so Set_Appserver and ProgramLogin must have run once before any retry. A login
        /// result of 1 becomes a COMException carrying the server's error text.
        /// </summary>
        void InicializaServer()
        {
            this.Set_Appserver(this.g_host, this.g_port);
            if (this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)
            {
                throw new COMException(this.g_Txterror);
            }
        }

	public object AS_ApplyUpdates(String ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
		// Catch order matters here and in every method below: FaultException derives from
		// CommunicationException, so it is caught first and a service-reported error becomes a
		// COMException with no reconnect.
		try {
			object retorno = com.AS_ApplyUpdates( ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData );
			// A null result is replaced by DBNull.Value, which COM interop hands back as a null
			// variant instead of an empty one.
			return (retorno == null) ? DBNull.Value : retorno;
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException ) {
			// A dropped connection triggers one reconnect and login, then a single retry. A
			// second failure escapes as a raw WCF exception, not a COMException.
			InicializaServer();
			object retorno = com.AS_ApplyUpdates( ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData );
			return (retorno == null) ? DBNull.Value : retorno;
		} catch (TimeoutException a) {
			// The server may already have applied the delta, so it reconnects but does not send it again.
			InicializaServer();
			throw new COMException(a.GetType().FullName +"  "+a.Message);
		} catch (Exception e) {
			// Any other exception becomes a COMException whose text is the type name followed
			// directly by the message.
			throw new COMException(e.GetType().FullName + e.Message);
		}
	}

	public object AS_GetRecords(String ProviderName, int Count, out int RecsOut, int Options, String CommandText, ref object Params, ref object OwnerData ) {
		if (CommandText == null) CommandText = "";
		// DBNull becomes an empty string, which is not an array and so gets wrapped below as a
		// one-element array.
		if (Params is DBNull) Params = "";
		object [] x;
		// The contract takes object[] by ref, so a single value is wrapped; for example Params = 5
		// is sent as new object[] { 5 }, while an array is sent as is.
		if (Params is object[] && !(Params is DBNull))
			x = (object[])Params;
		else {
			x = new object [1];
			x[0] = Params;
		}
		try {
			object retorno = com.AS_GetRecords( ProviderName, Count, out RecsOut, Options, CommandText, ref x, ref OwnerData );
			// Any array the service writes back stays in x; the caller's Params is always reset to
			// an empty string after a successful call.
			Params = "";
			return retorno;
		} catch (FaultException  b) {
			throw new COMException(b.Message);
		} catch (CommunicationException ) {
			InicializaServer();
			object retorno = com.AS_GetRecords( ProviderName, Count, out RecsOut, Options, CommandText, ref x, ref OwnerData );
			Params = "";
			return retorno;
		} catch (TimeoutException ) {
			// Unlike AS_ApplyUpdates, a timeout here reconnects and repeats the request once.
			InicializaServer();
			object retorno = com.AS_GetRecords( ProviderName, Count, out RecsOut, Options, CommandText, ref x, ref OwnerData );
			Params = "";
			return retorno;
		} catch (Exception e) {
			throw new COMException(e.GetType().FullName + e.Message);
		}
	}

	public object AS_DataRequest(String ProviderName, object Data) {
		object [] x;
		// A non-DBNull value must be an object array or null; this cast runs before the try, so
		// any other type escapes as InvalidCastException.
		if (!(Data is DBNull)) x = (object[])Data;
		else {
			x = new object[1];
			x[0] = "";
		}
		try {
			return com.AS_DataRequest( ProviderName, x );
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException ) {
			InicializaServer();
			return com.AS_DataRequest( ProviderName, x );
		} catch (TimeoutException a) {
			// A timeout gives the inactivity message without reconnecting; the same holds for
			// AS_GetProviderNames, AS_GetParams and AS_RowRequest.
			throw new COMException(a.GetType().FullName +MensajeInactividad);
		} catch (Exception e) {
			throw new COMException(e.GetType().FullName + e.Message);
		}
	}

	public object AS_GetProviderNames() {
		try {
			return com.AS_GetProviderNames();
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException ) {
			InicializaServer();
			return com.AS_GetProviderNames();
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName +MensajeInactividad);
		} catch (Exception e) {
			throw new COMException(e.GetType().FullName + e.Message);
		}
	}

	public object AS_GetParams(String ProviderName, ref object OwnerData ) {
		try {
			return com.AS_GetParams( ProviderName, ref OwnerData );
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException ) {
			InicializaServer();
			return com.AS_GetParams( ProviderName, ref OwnerData );
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName +MensajeInactividad);
		} catch (Exception e) {
			throw new COMException(e.GetType().FullName + e.Message);
		}
	}

	public object AS_RowRequest(String ProviderName, object Row, int RequestType, ref object OwnerData ) {
		try {
			return com.AS_RowRequest( ProviderName, Row, RequestType, ref OwnerData );
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException ) {
			InicializaServer();
			return com.AS_RowRequest( ProviderName, Row, RequestType, ref OwnerData );
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName +MensajeInactividad);
		} catch (Exception e) {
			throw new COMException(e.GetType().FullName + e.Message);
		}
	}

	/// <summary>
	/// The only AS_ method without a retry: a communication failure is passed to COM directly with
	/// its message.
	/// </summary>
	public void AS_Execute(String ProviderName, String CommandText, ref object Params, ref object OwnerData ) {
		try {
			com.AS_Execute( ProviderName, CommandText, ref Params, ref OwnerData );
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException b) {
			throw new COMException(b.Message);
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName +MensajeInactividad);
		} catch (Exception e) {
			throw new COMException(e.GetType().FullName + e.Message);
		}
	}

        /// <summary>
        /// The last login input and output, kept so InicializaServer can replay the login after a
        /// reconnect.
        /// </summary>
        private object g_data_in, g_data_out;
        private string g_Txterror;
        public int ProgramLogin( object p_data_in,out object p_data_out ,out string p_txtError ) {
		try {
                    // Stored before the call, so the payload is available for replay even if this
                    // attempt fails.
                    this.g_data_in = p_data_in;

                    // The variant must be an object array or null; any other type throws inside
                    // the try and comes back as a COMException carrying only the message.
                    object[] x = (object[])p_data_in;
                    object[] y;
                    int retorno = com.ProgramLogin( x,out y ,out p_txtError );
                    p_data_out = y;
                    return retorno;
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException a) {
                    // Communication failures and timeouts are not thrown: the caller gets 0,
                    // output set to boxed 0 and the exception message as the error text. Because
                    // InicializaServer throws only on a result of 1, a replayed login that fails
                    // this way lets the retry go ahead.
                    p_data_out = 0;
                    p_txtError = a.Message;
                    return 0;
		} catch (TimeoutException a) {
                    p_data_out = 0;
                    p_txtError = a.Message;
                    return 0;
		} catch (Exception c) {
			throw new COMException(c.Message);
		}
	}

        public int Generic( object pDataIN,out object pDataOUT  ) {
            object[] x;
            // DBNull becomes a one-element array holding an empty string; anything else is cast
            // before the try, so a type other than an object array escapes as
            // InvalidCastException.
            if( pDataIN is DBNull ) {
                x = new object[1];
                x[0] = "";
            } else
                x = (object[])pDataIN;
            try {
		object[] y;
		int retorno = com.Generic(x,out y );
		pDataOUT = y;
		return retorno;
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException a) {
			// No reconnect: communication failures and timeouts both give the inactivity message.
			throw new COMException(a.GetType().FullName +MensajeInactividad);
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName +MensajeInactividad);
		} catch (Exception c) {
			throw new COMException(c.GetType().FullName +c.Message);
		}
	}

        /// <summary>
        /// From here through AsignaEmpresa no method retries; communication failures and timeouts
        /// both give the type name, two spaces and the inactivity message.
        /// </summary>
        public DateTime BuscarFechaServidor() {
		try {
			return com.BuscarFechaServidor();
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException a) {
			throw new COMException(a.GetType().FullName+"  "+MensajeInactividad);
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
		} catch (Exception c) {
			throw new COMException(c.GetType().FullName+"  "+c.Message);
		}
	}

        public void ActualizarSalidas( String pStCodProg  ) {
		try {
			com.ActualizarSalidas( pStCodProg );
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException a) {
			throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
		} catch (Exception c) {
			throw new COMException(c.GetType().FullName+"  "+c.Message);
		}
	}
        public void BuscarPathProgramaArreglo( object pArrPrograma,String pStParams, String pStTipUsua, String pStCodUsua ,out object pDataOUT  ) {
		try {
			object[] x = (object[])pArrPrograma;
			object[] y;
			com.BuscarPathProgramaArreglo( x,pStParams,pStTipUsua,pStCodUsua,out y );
			pDataOUT = y;
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException a) {
			throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
		} catch (Exception c) {
			throw new COMException(c.GetType().FullName+"  "+c.Message);
		}
	}
        public int GenerarRMT( object pDataIN ) {
		try {
			object[] x = (object[])pDataIN;
			return com.GenerarRMT( x );
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException a) {
			throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
		} catch (TimeoutException a) {
			throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
		} catch (Exception c) {
			throw new COMException(c.GetType().FullName+"  "+c.Message);
		}
	}

        public void AsignaEmpresa( object pDataIN ) {
            try {
                object[] x = (object[])pDataIN;
                com.AsignaEmpresa( x );
            } catch (FaultException b) {
                throw new COMException(b.Message);
            } catch (CommunicationException a) {
                throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
            } catch (TimeoutException a) {
                throw new COMException(a.GetType().FullName+"  "+	MensajeInactividad);
            } catch (Exception c) {
                throw new COMException(c.GetType().FullName+"  "+c.Message);
            }
	}

        /// <summary>
        /// Like the AS_ methods, this reconnects and logs in again once, then repeats the SQL call.
        /// A failure inside the retry is not converted to a COMException. After a timeout the server
        /// may already have run the SQL, so it reconnects but throws instead of repeating it.
        /// </summary>
        public int EjecutarSQL( object pDataIN,out object pDataOUT, out string pStError  )  {
		try {
                    object[] x = (object[])pDataIN;
                    object[] y;
                    int retorno = com.EjecutarSQL( x,out y,out pStError );
                    pDataOUT = y;
                    return retorno;
		} catch (FaultException b) {
			throw new COMException(b.Message);
		} catch (CommunicationException ) {
			InicializaServer();

			// Cast again because x and y from the try block are out of scope inside the catch.
			object[] x = (object[])pDataIN;
			object[] y;
			int retorno = com.EjecutarSQL( x,out y,out pStError );
			pDataOUT = y;
			return retorno;
		} catch (TimeoutException a) {
			InicializaServer();
			throw new COMException(a.GetType().FullName +"  "+a.Message);
		} catch (Exception b) {
			throw new COMException(b.GetType().FullName +"  "+b.Message);
		}
	}



        /// <summary>
        /// The last address given to Set_Appserver, reused by InicializaServer to rebuild the
        /// channel.
        /// </summary>
        private string g_host;
        private string g_port;
        public void Set_Appserver(string host,string port)
        {
            g_host = host;
            g_port = port;
            // Abort drops the old channel at once, even when it is faulted; the contract requires
            // a session, so the new channel starts a new session that needs its own login.
            if (com != null) ((IClientChannel)com).Abort();
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IAppServerService>(host, port).Channel;
        }
        void OnChannelFaulted(object sender,EventArgs e) 
        {
            
        }
        public void Dispose() 
        {
            // com is null when Set_Appserver never ran, in which case there is nothing to release.
            if (this.com != null)
            {
                // Close on a faulted channel throws, so a faulted channel is aborted instead.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)this.com).Abort();
                }
                else
                {
                    ((IClientChannel)this.com).Close();
                }
            }
        }

    }

}
