using System;
using System.Runtime.InteropServices;


namespace KNmIcoedBD
{
    [ComVisible(true)]
    [Guid("ECE6983D-7CF3-45FB-9AAF-CB93902B88EC")]
    public interface IKNmIcoed
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int procesar(object pDataIn, out object pDataOut, out string pStError);
        int progreso(object pDataIn, out object pDataOut, out string pStError);
    }

    [ComVisible(true), Guid("072F3712-E3F7-4C21-8F94-89D37633CDFE"), ClassInterface(ClassInterfaceType.AutoDual), ProgId("KNmIcoedBD.KNmIcoed")]
    public class KNmIcoed : IKNmIcoed, Midas.IAppServer, IDisposable
    {
        private ServiceReference.IAppServerWcfService com;
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        private string g_host;
        private string g_port;

        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        
        public KNmIcoed()
        {
        }

        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try {
                object returnAS_ApplyUpdates = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors,out ErrorCount, ref OwnerData);
                if (returnAS_ApplyUpdates == null) {
                    return DBNull.Value;
                }else{
                    return returnAS_ApplyUpdates;
                }
            }catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            }catch(System.ServiceModel.CommunicationException) {
                InicializaServer();
                object returnAS_ApplyUpdates = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors,out ErrorCount, ref OwnerData);
                if (returnAS_ApplyUpdates == null) {
                    return DBNull.Value;
                }else{
                    return returnAS_ApplyUpdates;
                }
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName+Message);
            } catch (Exception ex) {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText==null) {
                CommandText="";
            }
            
            if (Params is DBNull) {
                Params="";
            }
            
            object[] arrParams;
            if (Params is object[]) {
                arrParams = (object[])Params;
            }else{
                arrParams = new object[1] {Params};
            }
            
            try {
                object returnAS_GetRecords = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                Params = "";
                return returnAS_GetRecords;
            }catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            }catch(System.ServiceModel.CommunicationException) {
                InicializaServer();
                object returnAS_GetRecords = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                Params = "";
                return returnAS_GetRecords;
            } catch (TimeoutException) {
                InicializaServer();
                object returnAS_GetRecords = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref arrParams, ref OwnerData);
                Params = "";
                return returnAS_GetRecords;
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] arrData;
            if (!(Data is DBNull)) {
                arrData = (object[])Data;
            }else {
                arrData = new object[1] {""};
            }

            try {
                return com.AS_DataRequest(ProviderName, arrData);
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException) {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, arrData);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName+Message);
            }catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try {
                return com.AS_GetProviderNames();
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException) {
                InicializaServer();
                return com.AS_GetProviderNames();
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName+Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException) {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName+Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException) {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName+Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName+Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IAppServerWcfService>(host, port).Channel;
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try {
                g_data_in = p_data_in;
                int returnProgramLogin = com.ProgramLogin((object[])p_data_in, out object[] p_data_out_temp, out p_txtError);
                p_data_out = p_data_out_temp;
                return returnProgramLogin;
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            } catch(TimeoutException ex) {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            } catch(Exception ex) {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrDatain;
            if (pDataIN is DBNull) {
                arrDatain = new object[1] {""};
            }else {
                arrDatain = (object[])pDataIN;
            }
            
            try {
                int returnGeneric = com.Generic(arrDatain, out object[] temp);
                pDataOUT = temp;
                return returnGeneric;
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            }catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.GetType().FullName+Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName+Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName+ex.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try {
                return com.BuscarFechaServidor();
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        
        public void ActualizarSalidas(string pStCodProg)
        {
            try {
                com.ActualizarSalidas(pStCodProg);
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try {
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out object[] temp);
                pDataOUT = temp;
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try{
                return com.GenerarRMT((object[])pDataIN);
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try {
                com.AsignaEmpresa((object[])pDataIN);
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try {
                int returnEjecutarSQL = com.EjecutarSQL((object[])pDataIN, out object[] temp, out pStError);
                pDataOUT = temp;
                return returnEjecutarSQL;
            } catch(System.ServiceModel.FaultException ex){
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException) {
                InicializaServer();
                int returnEjecutarSQL = com.EjecutarSQL((object[])pDataIN, out object[] temp, out pStError);
                pDataOUT = temp;
                return returnEjecutarSQL;
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try {
                int returnProcesar = com.procesar((object[])pDataIn, out object[] temp, out pStError);
                pDataOut = temp;
                return returnProcesar;
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try {
                int returnProgreso = com.progreso((object[])pDataIn, out object[] temp, out pStError);
                pDataOut = temp;
                return returnProgreso;
            } catch(System.ServiceModel.FaultException ex) {
                throw new COMException(ex.Message);
            } catch(System.ServiceModel.CommunicationException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch (TimeoutException ex) {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            } catch(Exception ex) {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        private void OnChannelFaulted(object sender, EventArgs e){
        }

        public void Dispose(){
            if (com != null) {
                if(((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted) {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else {
                    ((System.ServiceModel.IClientChannel)com).Close();
                }
            }
        }
    }
}


namespace KNmIcoedBD.ServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmIcoedWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IAppServerWcfService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmIcoedWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmIcoedWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmIcoedWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmIcoedWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/AS_GetParams", ReplyAction="http://kactus/IKNmIcoedWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmIcoedWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/AS_Execute", ReplyAction="http://kactus/IKNmIcoedWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/ProgramLogin", ReplyAction="http://kactus/IKNmIcoedWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/Generic", ReplyAction="http://kactus/IKNmIcoedWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmIcoedWCF/BuscarFechaServidorResponse")]
        DateTime BuscarFechaServidor();

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmIcoedWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmIcoedWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/GenerarRMT", ReplyAction="http://kactus/IKNmIcoedWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmIcoedWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmIcoedWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/procesar", ReplyAction="http://kactus/IKNmIcoedWCF/procesarResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int procesar(object[] pDataIn, out object[] pDataOut, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmIcoedWCF/progreso", ReplyAction="http://kactus/IKNmIcoedWCF/progresoResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int progreso(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}
