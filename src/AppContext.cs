using System;
using System.Globalization;
using System.IO;

// the application: logs in to Money S3, hands on the instruction, logs the result.
internal sealed class AppContext {
    // key text shared with the loader, for the encrypted settings.
    private const string SettingsKeyText = "MasterLog.Settings.AES256";

    // the log the loader reads.
    private const string LogFileName = "Program.log";

    // object variables.
    private readonly AppDataStore objDataStore = new AppDataStore();
    private MonS3API.MonS3APIDataProgram objDataProgram;
    private MonS3API.MonS3APITableList objLookupData = new MonS3API.MonS3APITableList();
    private string strMoneyPassword = string.Empty;

    public AppDataStore DataStore() {
        return objDataStore;
    }

    public MonS3API.MonS3APITableList LookupData() {
        return objLookupData;
    }

    public string fnGetMoneyPassword() {
        return strMoneyPassword;
    }

    public string PasswordAES256() {
        return SettingsKeyText;
    }

    public string PassedInstructions() {
        // the first command-line argument, empty when there is none.
        string[] commandLine = Environment.GetCommandLineArgs();
        if (commandLine.Length < 2) return string.Empty;
        return commandLine[1];
    }

    public void fnLogEvent(int eventCode, string eventMessage) {
        // one line a result: time, code, message.
        File.AppendAllText(LogFileName, string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}{3}", DateTime.Now, eventCode, eventMessage, Environment.NewLine));
    }

    public bool ConnectToMoneyS3(IntPtr ownerHandle) {
        // load the api library and ask for the user's password.
        try {
            MonS3API.MonS3APIDataMain dataMain = new MonS3API.MonS3APIDataMain();
            objDataStore.SetObjectLibrary(dataMain);
            dataMain.SetDataPath(dataMain.FindData());

            objDataProgram = dataMain.GetProgramInstance();
            objDataProgram.ConnectData();

            strMoneyPassword = objDataProgram.LoginDialog(ownerHandle);
        } catch (Exception ex) {
            fnLogEvent(-1, ex.Message);
            return false;
        }
        return true;
    }

    public bool ConnectToAgenda(string moneyPassword) {
        // log in and open the first agenda that is not a demo.
        try {
            if (!objDataProgram.Login(moneyPassword)) {
                fnLogEvent(-1, "Money S3 refused the login.");
                return false;
            }

            MonS3API.MonS3APIDataAgenda dataAgenda = objDataStore.ObjectLibrary().GetAgendaInstance();
            dataAgenda.SetAgenda(objDataProgram.GetListAgend().GetFirstNoDemo().Ext);
            dataAgenda.ConnectData();
            objDataStore.SetAgenda(dataAgenda);
            objDataStore.SetDataConnect(dataAgenda.GetYearList().GetActual());

            // the rights of the logged-in user.
            UserSession userSession = new UserSession(objDataProgram);
            userSession.LoadUserRights();
            objDataStore.SetSession(userSession);
        } catch (Exception ex) {
            fnLogEvent(-1, ex.Message);
            return false;
        }
        return true;
    }

    public bool LoadObjectLibrary() {
        // load the lookup data, the agenda's tables.
        try {
            objLookupData = objDataStore.Agenda().GetTableList();
        } catch (Exception ex) {
            fnLogEvent(-1, ex.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The export files that earlier runs left. The one the settings name now is kept, the loader
    /// has yet to read it.
    /// </summary>
    public string[] ExportFiles() {
        string exportPattern = string.Format(StringLookup.Get(-2067585882), Support.HashHelper.ToHexString(Support.HashHelper.ComputeHash(PasswordAES256())), "*");
        string currentExport = new ConfigStore(PasswordAES256()).GetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067585835), string.Empty);

        string currentPath = currentExport.Length == 0 ? string.Empty : Path.GetFullPath(currentExport);
        return Directory.GetFiles(Environment.CurrentDirectory, exportPattern).Where(exportFile => Path.GetFullPath(exportFile) != currentPath).ToArray();
    }
}

// the open Money S3 objects of this run.
internal sealed class AppDataStore {
    private MonS3API.MonS3APIDataMain objObjectLibrary;
    private MonS3API.MonS3APIDataAgenda objAgenda;
    private MonS3API.MonS3APIYear objDataConnect;
    private UserSession objSession;

    public MonS3API.MonS3APIDataMain ObjectLibrary() {
        return objObjectLibrary;
    }

    public void SetObjectLibrary(MonS3API.MonS3APIDataMain value) {
        objObjectLibrary = value;
    }

    public MonS3API.MonS3APIDataAgenda Agenda() {
        return objAgenda;
    }

    public void SetAgenda(MonS3API.MonS3APIDataAgenda value) {
        objAgenda = value;
    }

    /// <summary>
    /// The current accounting year.
    /// </summary>
    public MonS3API.MonS3APIYear DataConnect() {
        return objDataConnect;
    }

    public void SetDataConnect(MonS3API.MonS3APIYear value) {
        objDataConnect = value;
    }

    public UserSession Session() {
        return objSession;
    }

    public void SetSession(UserSession value) {
        objSession = value;
    }
}
