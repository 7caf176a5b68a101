/*
 * A startup window logs into the data source when it loads, runs one instruction passed to the
 * application shortly after it is shown, and then closes. Load calls LoginToDB, and any failed
 * step ends the process with exit code 1. Shown enables a 500 ms timer whose handler turns it off
 * and sends the upper-cased instruction to one of four routines: two build a DataTable from agenda
 * records and write it to a new export file, one copies agenda details into settings, and one
 * opens a viewer. The routines share settings through ConfigStore instances built from the same
 * AES password, and closing the form unloads the object library and deletes the export files the
 * application lists.
 */
using System;
using System.Windows.Forms;

// startup screen, runs the instruction passed to the loader.
internal sealed class MainForm : Form {
    // internal variables.
    private System.ComponentModel.IContainer components;

    // form controls.
    private Label FormsLabelMessage;
    /// <summary>
    /// Defers the instruction work until the window is on screen; InitializeComponent creates it
    /// disabled with a 500 ms interval, and Shown starts it.
    /// </summary>
    private System.Windows.Forms.Timer FormsTimerStartup;

    // object variables.
    private AppContext objBaseApplication;

    // viewer object type shown by the viewer.
    private const lcs3view.S3ObjectType ViewerObjectType = (lcs3view.S3ObjectType)4;

    /// <summary>
    /// This constructor leaves BaseApplication null, so the property must be set before Load fires,
    /// because LoginToDB dereferences it straight away.
    /// </summary>
    public MainForm() {
        InitializeComponent();
    }

    /// <summary>
    /// The application is stored before InitializeComponent, although InitializeComponent only
    /// wires events and never reads it.
    /// </summary>
    public MainForm(AppContext sourceApplication) {
        objBaseApplication = sourceApplication;

        InitializeComponent();
    }

    public AppContext BaseApplication {
        // holding pen for the base application.
        get { return objBaseApplication; }
        set { objBaseApplication = value; }
    }

    /// <summary>
    /// The three steps run in order and the method returns false at the first one that fails, so
    /// the object library is loaded only after both connections succeed. Reading this.Handle hands
    /// the form's window handle to the first connection, and WinForms creates that handle if it
    /// does not exist yet.
    /// </summary>
    private bool LoginToDB() {
        // login to our database.
        bool functionReturnValue = false;

        // connect to Money.S3.
        if (!this.BaseApplication.ConnectToMoneyS3(this.Handle)) return functionReturnValue;

        // connect to the agenda.
        if (!this.BaseApplication.ConnectToAgenda(this.BaseApplication.fnGetMoneyPassword())) return functionReturnValue;

        // load the object library.
        if (!this.BaseApplication.LoadObjectLibrary()) return functionReturnValue;

        // successful log in.
        functionReturnValue = true;

        return functionReturnValue;
    }

    /// <summary>
    /// Runs on every close, including the CloseMe calls that follow each instruction, so cleanup
    /// happens whichever routine ran.
    /// </summary>
    private void JalteNorAdvisorStartup_FormClosed(object sender, FormClosedEventArgs e) {
        // shut down our export encryption dll.
        CleanUpExportFile();
    }

    private void CloseMe() {
        // close our form.
        this.Close();
    }

    /// <summary>
    /// Unloading is wrapped on its own, so a failure there still lets the export files be deleted
    /// afterwards.
    /// </summary>
    private void CleanUpExportFile() {
        // shut down our export encryption dll.
        try {
            // shut down our processor.
            this.BaseApplication.DataStore().ObjectLibrary().UnLoadDLL();
        } catch { }

        // get rid of any export files.
        // Each delete swallows its own failure, so one locked file does not stop the others.
        foreach (string fileTemp in this.BaseApplication.ExportFiles()) {
            // get rid of an export file.
            try {
                // File.Delete does not throw for a missing file, so the catch here only absorbs
                // real failures such as a locked file or a denied path.
                System.IO.File.Delete(fileTemp);
            } catch { }
        }
    }

    private void JalteNorAdvisorStartup_Load(object sender, EventArgs e) {
        // Environment.Exit ends the process at once, so Shown and the timer never run after a
        // failed login.
        if (!this.LoginToDB()) Environment.Exit(1);
    }

    /// <summary>
    /// The timer is disabled first, so this handler runs at most once even if the work takes longer
    /// than the interval.
    /// </summary>
    private void jaltenorAdvisorFormsStartupTimer_Tick(object sender, EventArgs e) {
        // hide self.
        this.FormsTimerStartup.Enabled = false;

        // Upper-casing folds the caller's casing before the ordinal string comparisons below.
        string passedInstruction = this.BaseApplication.PassedInstructions().ToUpper();

        // A routine that returns false closes the form here, and any other result falls through to
        // the CloseMe at the end.
        if (passedInstruction == StringLookup.Get(-2067585455)) {
            if (!MonthlyLoadMasterLog()) {
                CloseMe();
            }
        } else if (passedInstruction == StringLookup.Get(-2067585469)) {
            if (!AdjustMonLoadMasterLog()) {
                CloseMe();
            }
        } else if (passedInstruction == StringLookup.Get(-2067585436)) {
            if (!SaveAgendaSettings()) {
                CloseMe();
            }
        } else if (passedInstruction == StringLookup.Get(-2067585634)) {
            if (!DisplayObject()) {
                CloseMe();
            }
        } else {
            // invalid option passed in.
            this.BaseApplication.fnLogEvent(-1, StringLookup.Get(-2067585654));
        }

        // Reached after every branch, including an unknown instruction that was only logged, so
        // the form closes however the instruction ended.
        CloseMe();
    }

    private void JalteNorAdvisorStartup_Shown(object sender, EventArgs e) {
        // make sure we get displayed.
        this.FormsTimerStartup.Enabled = true;
        // DoEvents lets pending paint messages run, so the label is drawn before the timer's work
        // blocks the UI thread.
        System.Windows.Forms.Application.DoEvents();
    }

    /// <summary>
    /// Needs non-empty lookup data. It reads a day offset from settings, saves a fresh export file
    /// name back to settings, selects agenda records from the computed start date, numbers them 1,
    /// 2, 3 in column 0, and exports the table.
    /// </summary>
    private bool MonthlyLoadMasterLog() {
        // save recent agenda data to the master log.
        System.Guid myFileGuid;
        System.Data.DataTable masterMonthlyInfo;

        // seft initial return variable.
        bool functionReturnValue = false;

        // check for look up data.
        if (this.BaseApplication.LookupData().Count() == 0) {
            // Fails before any file name is created or stored, so the settings keep the previous
            // export file name.
            this.BaseApplication.fnLogEvent(-1, StringLookup.Get(-2067585624));
            return functionReturnValue;
        }

        // new master export registery.
        ConfigStore masterExportRegistery = new ConfigStore(this.BaseApplication.PasswordAES256());
        // Defaults to 0 when the setting is absent, and then the start date is simply the capped
        // DateTo.
        int daysBackwards = masterExportRegistery.GetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067585906), 0);

        // create unique export file.
        myFileGuid = System.Guid.NewGuid();
        // The name joins the hex hash of the password with a new GUID, so the hash part stays the
        // same for one password while every run gets a distinct file.
        string newExportFile = string.Format(StringLookup.Get(-2067585882), Support.HashHelper.ToHexString(Support.HashHelper.ComputeHash(this.BaseApplication.PasswordAES256())), myFileGuid.ToString());

        // remember the export file.
        masterExportRegistery.SetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067585835), newExportFile);

        // calculate export date, we check maxDate !< today.
        DateTime minDate = this.BaseApplication.DataStore().DataConnect().DateTo;
        // Drops the time of day and caps the date at today. For example, if DateTo lies in the
        // future and daysBackwards is 30, minDate becomes today minus 30 days.
        minDate = minDate.Date;
        if (minDate > DateTime.Now.Date) {
            minDate = DateTime.Now.Date;
        }
        // calculate export date, subtract export days.
        minDate = minDate.AddDays(daysBackwards * -1);

        // new data table structure.
        masterMonthlyInfo = new System.Data.DataTable();
        // add data table columns.
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585844), typeof(int));
        // Column order matters: index 0 holds the running item number, and CopyColumns fills
        // indexes 1 through 18 by reading each column's own name from the query result.
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585801), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585798), typeof(int));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585810), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586030), typeof(DateTime));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586046), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585994), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586015), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585964), typeof(decimal));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585977), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585929), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067585945), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586153), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586171), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586166), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586120), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586130), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586084), typeof(string));
        masterMonthlyInfo.Columns.Add(StringLookup.Get(-2067586112), typeof(string));

        // load our data.
        System.Data.DataRow thisMonthlyLoadedRec = null;
        // Starts at 0 and is incremented before use, so the first exported row gets 1.
        int lastItemNumber = 0;

        // build the agenda filter.
        string[] agendaFilters = new string[7];
        // Only the first filter, which uses the data year, and the last, which uses minDate, vary
        // between runs; the five between them are fixed lookup values that Combine merges into one
        // filter.
        agendaFilters[0] = string.Format(StringLookup.Get(-2067586076), this.BaseApplication.DataStore().DataConnect().Year);
        agendaFilters[1] = StringLookup.Get(-2067586281);
        agendaFilters[2] = StringLookup.Get(-2067586304);
        agendaFilters[3] = StringLookup.Get(-2067586253);
        agendaFilters[4] = StringLookup.Get(-2067586263);
        agendaFilters[5] = StringLookup.Get(-2067586234);
        agendaFilters[6] = string.Format(StringLookup.Get(-2067586191), AgendaData.FilterBuilder.FormatDate(minDate));

        // look at Money Agenda.
        MonS3API.MonS3APIDataSelectResult logDBResults = AgendaData.Select(this.BaseApplication.DataStore().Agenda(), StringLookup.Get(-2067586057), AgendaData.FilterBuilder.Combine(agendaFilters), null, null, 0, -1);
        // A null result skips the loop, and the empty table is still exported. The do-while reads
        // the current record before calling Next, so a non-null result is treated as already
        // positioned on its first record.
        if (logDBResults != null) {
            do {
                // get row number, increment.
                lastItemNumber += 1;

                // add new row to our output table.
                thisMonthlyLoadedRec = masterMonthlyInfo.NewRow();
                thisMonthlyLoadedRec[StringLookup.Get(-2067585844)] = lastItemNumber;

                // copy the record fields.
                CopyColumns(thisMonthlyLoadedRec, logDBResults, 1, masterMonthlyInfo.Columns.Count - 1);

                // save row.
                masterMonthlyInfo.Rows.Add(thisMonthlyLoadedRec);
            } while (logDBResults.Next());
        }

        // save results.
        DataTableExporter exportFileGenerator = new DataTableExporter(masterMonthlyInfo, newExportFile);

        // On failure the exporter's message is logged with code -1, although the new file name has
        // already been saved to settings.
        if (!exportFileGenerator.Export()) {
            this.BaseApplication.fnLogEvent(-1, exportFileGenerator.GetErrorMessage());
            return functionReturnValue;
        }
        // Code 0 with an empty message records success, and the other routines log success the
        // same way.
        this.BaseApplication.fnLogEvent(0, string.Empty);

        // finished.
        functionReturnValue = true;

        return functionReturnValue;
    }

    /// <summary>
    /// Reads a semicolon-separated list of item ids from settings, selects each id in the data
    /// year, and copies 28 columns. For each of the two link columns it then loads the linked
    /// record into that link's six extra columns, and finally exports the table under a fresh file
    /// name.
    /// </summary>
    private bool AdjustMonLoadMasterLog() {
        // save the listed agenda records to the master log.
        System.Guid myFileGuid;
        System.Data.DataTable masterAdjustMonthlyInfo;

        // seft initial return variable.
        bool functionReturnValue = false;

        // new master export registery.
        ConfigStore masterExportRegistery = new ConfigStore(this.BaseApplication.PasswordAES256());
        // With the empty default, Split returns one empty item that fails TryParse, so an empty
        // table is exported.
        string listedItems = masterExportRegistery.GetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067586194), string.Empty);

        // create unique export file.
        myFileGuid = System.Guid.NewGuid();
        string newExportFile = string.Format(StringLookup.Get(-2067585882), Support.HashHelper.ToHexString(Support.HashHelper.ComputeHash(this.BaseApplication.PasswordAES256())), myFileGuid.ToString());

        // remember the export file.
        masterExportRegistery.SetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067585835), newExportFile);

        // new data table structure.
        masterAdjustMonthlyInfo = new System.Data.DataTable();
        // add data table columns.
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067585798), typeof(int));
        // Indexes 1 through 28 are copied from the agenda record, and the 12 linked columns added
        // below take indexes 29 to 40, six for each link column.
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067585801), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586402), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586418), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586375), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067585977), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067585929), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067585945), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586153), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586166), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586120), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586130), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586084), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586386), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586340), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586366), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586320), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586015), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586332), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067585964), typeof(decimal));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586327), typeof(decimal));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586536), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586552), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586498), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586516), typeof(int));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586468), typeof(int));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586171), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586112), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067585810), typeof(string));
        // linked record columns.
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586484), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586457), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586658), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586639), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586648), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586611), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586586), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586788), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586806), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586769), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586752), typeof(string));
        masterAdjustMonthlyInfo.Columns.Add(StringLookup.Get(-2067586693), typeof(string));

        // load our data.
        System.Data.DataRow thisAdjustMonthlyLoadedRec = null;

        // Entries that are not integers are skipped. For example, "12;abc;;7" yields rows for 12
        // and 7 only.
        foreach (string itemText in listedItems.Split(';')) {
            int itemId = 0;
            if (!int.TryParse(itemText, out itemId)) continue;

            // look at Money Agenda.
            string[] agendaFilters = new string[2];
            agendaFilters[0] = string.Format(StringLookup.Get(-2067586076), this.BaseApplication.DataStore().DataConnect().Year);
            agendaFilters[1] = string.Format(StringLookup.Get(-2067586926), itemId);

            MonS3API.MonS3APIDataSelectResult logDBResults = AgendaData.Select(this.BaseApplication.DataStore().Agenda(), StringLookup.Get(-2067586057), AgendaData.FilterBuilder.Combine(agendaFilters), null, null, 0, -1);
            // An id with no result produces no row, so the table can hold fewer rows than the list
            // has ids.
            if (logDBResults == null) continue;

            // add new row to our output table.
            thisAdjustMonthlyLoadedRec = masterAdjustMonthlyInfo.NewRow();
            // Column 0 holds the requested id itself, not a running number as in the monthly
            // export.
            thisAdjustMonthlyLoadedRec[StringLookup.Get(-2067585798)] = itemId;

            // copy the record fields, the linked record columns follow them.
            CopyColumns(thisAdjustMonthlyLoadedRec, logDBResults, 1, 28);

            // add the linked records.
            foreach (int linkColumnId in new int[] { -2067586516, -2067586468 }) {
                // The two link columns sit at indexes 24 and 25, typed int and already filled by
                // CopyColumns, so the cast below unboxes an int; a value of 0 means no linked
                // record.
                string linkColumn = StringLookup.Get(linkColumnId);
                int linkedId = (int)thisAdjustMonthlyLoadedRec[linkColumn];
                if (linkedId == 0) continue;

                string[] linkFilters = new string[1];
                linkFilters[0] = string.Format(StringLookup.Get(-2067586926), linkedId);

                // Queries a different source name from the main select and filters by id alone,
                // without the year filter.
                MonS3API.MonS3APIDataSelectResult linkedResults = AgendaData.Select(this.BaseApplication.DataStore().Agenda(), StringLookup.Get(-2067586932), AgendaData.FilterBuilder.Combine(linkFilters), null, null, 0, -1);
                if (linkedResults != null) {
                    // When no linked result is returned, that link's six columns stay DBNull, the
                    // default for a new DataRow.
                    FillLinkedFields(thisAdjustMonthlyLoadedRec, linkedResults, linkColumn);
                }
            }

            // save row.
            masterAdjustMonthlyInfo.Rows.Add(thisAdjustMonthlyLoadedRec);
        }

        // save results.
        DataTableExporter exportFileGenerator = new DataTableExporter(masterAdjustMonthlyInfo, newExportFile);
        if (!exportFileGenerator.Export()) {
            this.BaseApplication.fnLogEvent(-1, exportFileGenerator.GetErrorMessage());
            return functionReturnValue;
        }
        this.BaseApplication.fnLogEvent(0, string.Empty);

        // finished.
        functionReturnValue = true;

        return functionReturnValue;
    }

    /// <summary>
    /// Both bounds are inclusive. Each target column's type chooses the accessor: int uses AsInt,
    /// DateTime uses AsDate, decimal uses AsDecimal, and every other type falls back to AsString.
    /// For example, monthly column 4 is DateTime and is read with AsDate.
    /// </summary>
    private static void CopyColumns(System.Data.DataRow targetRow, MonS3API.MonS3APIDataSelectResult sourceResults, int firstColumn, int lastColumn) {
        // copy each column value by its name and type.
        for (int columnIndex = firstColumn; columnIndex <= lastColumn; columnIndex++) {
            System.Data.DataColumn targetColumn = targetRow.Table.Columns[columnIndex];
            if (targetColumn.DataType == typeof(int)) {
                targetRow[targetColumn] = sourceResults.GetColByName(targetColumn.ColumnName).AsInt;
            } else if (targetColumn.DataType == typeof(DateTime)) {
                targetRow[targetColumn] = sourceResults.GetColByName(targetColumn.ColumnName).AsDate;
            } else if (targetColumn.DataType == typeof(decimal)) {
                targetRow[targetColumn] = sourceResults.GetColByName(targetColumn.ColumnName).AsDecimal;
            } else {
                targetRow[targetColumn] = sourceResults.GetColByName(targetColumn.ColumnName).AsString;
            }
        }
    }

    /// <summary>
    /// Each target name is a lookup template formatted with the link column's name, so the two
    /// links write to separate sets of six columns. The DataRow indexer throws ArgumentException if
    /// a formatted name is not a column of the table.
    /// </summary>
    private void FillLinkedFields(System.Data.DataRow targetRow, MonS3API.MonS3APIDataSelectResult linkedResults, string linkColumn) {
        // save the linked record fields under the link column's names.
        targetRow[string.Format(StringLookup.Get(-2067586883), linkColumn)] = linkedResults.GetColByName(StringLookup.Get(-2067586898)).AsString;
        targetRow[string.Format(StringLookup.Get(-2067586849), linkColumn)] = linkedResults.GetColByName(StringLookup.Get(-2067586872)).AsString;
        targetRow[string.Format(StringLookup.Get(-2067586823), linkColumn)] = linkedResults.GetColByName(StringLookup.Get(-2067587052)).AsString;
        targetRow[string.Format(StringLookup.Get(-2067587065), linkColumn)] = linkedResults.GetColByName(StringLookup.Get(-2067587017)).AsString;
        targetRow[string.Format(StringLookup.Get(-2067587013), linkColumn)] = linkedResults.GetColByName(StringLookup.Get(-2067586986)).AsString;
        targetRow[string.Format(StringLookup.Get(-2067587007), linkColumn)] = linkedResults.GetColByName(StringLookup.Get(-2067586958)).AsString;
    }

    private bool SaveAgendaSettings() {
        // save the agenda details to our settings.
        ConfigStore agendaSettings = new ConfigStore(this.BaseApplication.PasswordAES256());
        // Stores the IC value from the open agenda's info under the same settings section used by
        // the export routines.
        agendaSettings.SetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067586973), this.BaseApplication.DataStore().Agenda().GetAgendaInfo().IC);

        // The record store is opened for the current data year, and both lookups below save an
        // empty string when nothing is found.
        RecordStore agendaRecords = new RecordStore(this.BaseApplication.DataStore().Agenda(), StringLookup.Get(-2067583085), this.BaseApplication.DataStore().DataConnect().Year);
        agendaSettings.SetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067583099), agendaRecords.LookupString(StringLookup.Get(-2067583055), StringLookup.Get(-2067583068), string.Empty));
        agendaSettings.SetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067583013), agendaRecords.LookupString(StringLookup.Get(-2067583055), StringLookup.Get(-2067583030), string.Empty));

        // Success is logged without condition; the method has no false return, so any failure
        // shows up only as an exception.
        this.BaseApplication.fnLogEvent(0, string.Empty);

        // finished.
        return true;
    }

    private bool DisplayObject() {
        // display the stored object in the viewer.
        ConfigStore viewerSettings = new ConfigStore(this.BaseApplication.PasswordAES256());
        // An absent setting gives object id 0, which is passed on to the viewer unchanged.
        int objectId = viewerSettings.GetValue(StringLookup.Get(-2067585915), StringLookup.Get(-2067583005), 0);

        // The viewer receives the agenda, the object id, the session, the data year and this form.
        lcs3view.startup objectViewer = new lcs3view.startup(this.BaseApplication.DataStore().Agenda(), objectId, this.BaseApplication.DataStore().Session(), this.BaseApplication.DataStore().DataConnect().Year, this);
        objectViewer.InterlockingSignal = StringLookup.Get(-2067583214);

        // display it.
        if (!objectViewer.ShowObject(ViewerObjectType)) {
            // A viewer failure is logged with code -1, but the method still returns true, so the
            // timer handler's final CloseMe closes the form either way.
            this.BaseApplication.fnLogEvent(-1, objectViewer.ErrorMessage);
        } else {
            this.BaseApplication.fnLogEvent(0, string.Empty);
        }

        // finished.
        return true;
    }

    /// <summary>
    /// The components container owns the timer, so disposing it stops and releases the timer along
    /// with the form.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The timer is created inside components and left disabled, and Shown turns it on. The label
    /// fills the fixed 474 by 86 client area, and the Load, Shown and FormClosed handlers are
    /// attached here.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.FormsLabelMessage = new Label();
        this.FormsTimerStartup = new System.Windows.Forms.Timer(this.components);
        this.SuspendLayout();
        //
        // FormsLabelMessage
        //
        this.FormsLabelMessage.Dock = DockStyle.Fill;
        this.FormsLabelMessage.Location = new System.Drawing.Point(0, 0);
        this.FormsLabelMessage.Name = StringLookup.Get(-2067583229);
        this.FormsLabelMessage.Size = new System.Drawing.Size(474, 86);
        this.FormsLabelMessage.TabIndex = 0;
        this.FormsLabelMessage.Text = StringLookup.Get(-2067583170);
        this.FormsLabelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        //
        // FormsTimerStartup
        //
        this.FormsTimerStartup.Interval = 500;
        this.FormsTimerStartup.Tick += new EventHandler(this.jaltenorAdvisorFormsStartupTimer_Tick);
        //
        // MainForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(474, 86);
        this.Controls.Add(this.FormsLabelMessage);
        this.Font = new System.Drawing.Font(StringLookup.Get(-2067585335), 9f);
        this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
        this.Icon = (System.Drawing.Icon)resources.GetObject(StringLookup.Get(-2067585282));
        this.MaximizeBox = false;
        this.Name = StringLookup.Get(-2067583167);
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = StringLookup.Get(-2067583114);
        this.FormClosed += new FormClosedEventHandler(this.JalteNorAdvisorStartup_FormClosed);
        this.Load += new EventHandler(this.JalteNorAdvisorStartup_Load);
        this.Shown += new EventHandler(this.JalteNorAdvisorStartup_Shown);
        this.ResumeLayout(false);
    }
}
