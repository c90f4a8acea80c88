using System.Diagnostics;

// Objetivo: Permitir o registro das atividade do sistema via "EventLog" do Windows em Qualquer Computador
// DEPENDÊNCIAS: ACESSO ao EventLogger do Windows
//
namespace Com.Beltetro.RD.TotalInput
{
    public class RLog
    {
        const int ERROR_CODE_GENERAL = 1006; // ErroCode fixo para todos

        public RLog(string ApplicationName)
            : this(".", ApplicationName)
        {
        }
        EventLog ErrorLog = new EventLog();
        string LogName = "Application";  // Log padrão do Windows a ser usado
        string MachineName = ".";        // Maquina Local Registro de Entrada padrão
        string ApplicationName = "";
        int ErrorCode = ERROR_CODE_GENERAL; // ErroCode padrão para erros gerais

        public RLog(string MachineName, string ApplicationName)
        {
            // Both assignments are plain field stores, so this catch only swallows, never repairs.
            try
            {
                Machine = MachineName;
                LogApplication = ApplicationName;
            }
            catch
            {
            }
        }
        // --- Métodos get e set

        public string Log
        {
            get { return LogName; }
            set
            {
                LogName = value;
            }
        }
        public string Machine
        {
            get { return MachineName; }
            set { MachineName = value; }
        }
        public string LogApplication
        {
            get { return ApplicationName; }
            set { ApplicationName = value; }
        }
        public int LogErrorCode
        {
            get { return ErrorCode; }
            set { ErrorCode = value; }
        }
        // Métodos

        public void WriteLog(string LogMessage, System.Diagnostics.EventLogEntryType LogType)
        {
            // Grava o arquivo de Log com a mensagem em LogMessage, o tipo do erro em Logtype == EventLogEntryType.<Tipo>
            try
            {
                WriteLog(LogMessage, LogType, ErrorCode);
            }
            catch
            {
            }
        }
        /// <summary>
        /// This ErrorCode parameter hides the field, so the default field value is used only
        /// through the two-argument overload.
        /// </summary>
        public void WriteLog(string LogMessage, System.Diagnostics.EventLogEntryType LogType, int ErrorCode)
        {
            try
            {
                // Log, machine and source are copied onto the shared EventLog on every write, so
                // property changes made after construction take effect on the next call.
                ErrorLog.Log = LogName;
                ErrorLog.MachineName = MachineName;
                ErrorLog.Source = ApplicationName;
                // EventLog.WriteEntry takes a ushort-range event ID, so a code outside 0 to 65535
                // throws and the entry is silently lost in the catch below.
                ErrorLog.WriteEntry(LogMessage, LogType, ErrorCode); // Instância direta sem "using"
            }
            catch
            {
            }
        }
    }
}
