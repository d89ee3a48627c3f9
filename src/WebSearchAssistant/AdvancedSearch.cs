/*
 * Runs a modal dialog that edits one SearchConfig: search terms with inclusion, scope and OR
 * flags, file types, a date range, a site, languages, and country or topic restricts. On Load it
 * copies Config into the controls. After that, most control events write their change straight
 * back into Config, and btnOK_Click also copies the site text and dates. Each list box is kept
 * parallel to one Config collection, so list index i addresses collection element i; the add and
 * remove handlers change both together. Selection handlers push the selected entry's flags into
 * the shared check boxes and radio buttons, and EnableControls then works out which of those
 * controls can be used.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WebSearchAssistant {
    /// <summary>
    /// AdvancedSearch_Load reads whatever Config holds when the form is first shown, so a different
    /// SearchConfig has to be assigned before that. Edits reach Config as they are made, so closing
    /// with Cancel does not undo them; the one exception is Site, which is copied only on OK.
    /// </summary>
    public class AdvancedSearch : System.Windows.Forms.Form {
        private System.Windows.Forms.TabControl tabSettings;
        private System.Windows.Forms.TabPage tabPageMain;
        private System.Windows.Forms.TabPage tabPageCountry;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpTerms;
        private System.Windows.Forms.GroupBox grpScope;
        private System.Windows.Forms.RadioButton rdbText;
        private System.Windows.Forms.RadioButton rdbLink;
        private System.Windows.Forms.RadioButton rdbURL;
        private System.Windows.Forms.RadioButton rdbTitle;
        private System.Windows.Forms.RadioButton rdbAll;
        private System.Windows.Forms.DateTimePicker dtFrom;
        private System.Windows.Forms.DateTimePicker dtTo;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.GroupBox grpDateRange;
        private System.Windows.Forms.CheckBox chkUseDateRange;
        private System.Windows.Forms.CheckBox chkSite;
        private System.Windows.Forms.TextBox txtSite;
        private System.Windows.Forms.TextBox txtTerm;
        private System.Windows.Forms.ListBox lstFileTypes;
        private System.Windows.Forms.TextBox txtFileType;
        private System.Windows.Forms.Button btnFileTypeAdd;
        private System.Windows.Forms.Button btnFileTypeRemove;
        private System.Windows.Forms.Button btnTermAdd;
        private System.Windows.Forms.Button btnTermRemove;
        private System.Windows.Forms.GroupBox grpFileTypes;
        private System.Windows.Forms.RadioButton rdbExclude;
        private System.Windows.Forms.RadioButton rdbForce;
        private System.Windows.Forms.RadioButton rdbNormal;
        private System.Windows.Forms.ListBox lstTerms;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Shared with the caller. The form reads it on Load and then changes its collections and
        /// fields in place.
        /// </summary>
        public SearchConfig Config;
        private System.Windows.Forms.CheckBox chkOR;
        private System.Windows.Forms.CheckBox chkApplyToAll;
        private System.Windows.Forms.CheckBox chkFileExclude;
        private System.Windows.Forms.GroupBox grpLanguage;
        private System.Windows.Forms.ListBox lstLanguage;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private System.Windows.Forms.Button btnAddLanguage;
        private System.Windows.Forms.Button btnRemoveLanguage;
        private System.Windows.Forms.CheckBox chkLangOR;
        private System.Windows.Forms.CheckBox chkLangExclude;
        private System.Windows.Forms.GroupBox grpRestricts;
        private System.Windows.Forms.ListBox lstRestricts;
        private System.Windows.Forms.ListBox lstCountries;
        private System.Windows.Forms.ListBox lstTopics;
        private System.Windows.Forms.CheckBox chkRestrictExclude;
        private System.Windows.Forms.CheckBox chkORRestrict;
        private System.Windows.Forms.Button btnRemoveRestrict;
        private System.Windows.Forms.Button btnAddCountry;
        private System.Windows.Forms.Button btnAddTopic;
        private System.Windows.Forms.Label lblClear;

        /// <summary>
        /// Config is created before InitializeComponent so that a usable object exists even if none
        /// is assigned from outside. Nothing reads it until Load.
        /// </summary>
        public AdvancedSearch() {
            //
            // Required for Windows Form Designer support
            //
            this.Config = new SearchConfig();
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AdvancedSearch));
            this.tabSettings = new System.Windows.Forms.TabControl();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.grpFileTypes = new System.Windows.Forms.GroupBox();
            this.chkFileExclude = new System.Windows.Forms.CheckBox();
            this.btnFileTypeAdd = new System.Windows.Forms.Button();
            this.btnFileTypeRemove = new System.Windows.Forms.Button();
            this.lstFileTypes = new System.Windows.Forms.ListBox();
            this.txtFileType = new System.Windows.Forms.TextBox();
            this.txtSite = new System.Windows.Forms.TextBox();
            this.chkSite = new System.Windows.Forms.CheckBox();
            this.grpDateRange = new System.Windows.Forms.GroupBox();
            this.chkUseDateRange = new System.Windows.Forms.CheckBox();
            this.dtTo = new System.Windows.Forms.DateTimePicker();
            this.dtFrom = new System.Windows.Forms.DateTimePicker();
            this.lblTo = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.grpTerms = new System.Windows.Forms.GroupBox();
            this.chkOR = new System.Windows.Forms.CheckBox();
            this.lstTerms = new System.Windows.Forms.ListBox();
            this.rdbNormal = new System.Windows.Forms.RadioButton();
            this.rdbForce = new System.Windows.Forms.RadioButton();
            this.rdbExclude = new System.Windows.Forms.RadioButton();
            this.btnTermRemove = new System.Windows.Forms.Button();
            this.btnTermAdd = new System.Windows.Forms.Button();
            this.txtTerm = new System.Windows.Forms.TextBox();
            this.grpScope = new System.Windows.Forms.GroupBox();
            this.rdbTitle = new System.Windows.Forms.RadioButton();
            this.rdbURL = new System.Windows.Forms.RadioButton();
            this.rdbLink = new System.Windows.Forms.RadioButton();
            this.rdbText = new System.Windows.Forms.RadioButton();
            this.rdbAll = new System.Windows.Forms.RadioButton();
            this.chkApplyToAll = new System.Windows.Forms.CheckBox();
            this.tabPageCountry = new System.Windows.Forms.TabPage();
            this.grpRestricts = new System.Windows.Forms.GroupBox();
            this.btnAddTopic = new System.Windows.Forms.Button();
            this.chkRestrictExclude = new System.Windows.Forms.CheckBox();
            this.chkORRestrict = new System.Windows.Forms.CheckBox();
            this.btnRemoveRestrict = new System.Windows.Forms.Button();
            this.btnAddCountry = new System.Windows.Forms.Button();
            this.lstTopics = new System.Windows.Forms.ListBox();
            this.lstCountries = new System.Windows.Forms.ListBox();
            this.lstRestricts = new System.Windows.Forms.ListBox();
            this.grpLanguage = new System.Windows.Forms.GroupBox();
            this.chkLangExclude = new System.Windows.Forms.CheckBox();
            this.chkLangOR = new System.Windows.Forms.CheckBox();
            this.btnRemoveLanguage = new System.Windows.Forms.Button();
            this.btnAddLanguage = new System.Windows.Forms.Button();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.lstLanguage = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblClear = new System.Windows.Forms.Label();
            this.tabSettings.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.grpFileTypes.SuspendLayout();
            this.grpDateRange.SuspendLayout();
            this.grpTerms.SuspendLayout();
            this.grpScope.SuspendLayout();
            this.tabPageCountry.SuspendLayout();
            this.grpRestricts.SuspendLayout();
            this.grpLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabSettings
            // 
            this.tabSettings.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.tabSettings.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.tabPageMain,
                                                                                      this.tabPageCountry});
            this.tabSettings.Location = new System.Drawing.Point(8, 8);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.SelectedIndex = 0;
            this.tabSettings.Size = new System.Drawing.Size(336, 408);
            this.tabSettings.TabIndex = 0;
            // 
            // tabPageMain
            // 
            this.tabPageMain.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.grpFileTypes,
                                                                                      this.txtSite,
                                                                                      this.chkSite,
                                                                                      this.grpDateRange,
                                                                                      this.grpTerms});
            this.tabPageMain.Location = new System.Drawing.Point(4, 22);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Size = new System.Drawing.Size(328, 382);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = "Main Settings";
            // 
            // grpFileTypes
            // 
            this.grpFileTypes.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.chkFileExclude,
                                                                                       this.btnFileTypeAdd,
                                                                                       this.btnFileTypeRemove,
                                                                                       this.lstFileTypes,
                                                                                       this.txtFileType});
            this.grpFileTypes.Location = new System.Drawing.Point(168, 240);
            this.grpFileTypes.Name = "grpFileTypes";
            this.grpFileTypes.Size = new System.Drawing.Size(144, 96);
            this.grpFileTypes.TabIndex = 2;
            this.grpFileTypes.TabStop = false;
            this.grpFileTypes.Text = "In File Types";
            // 
            // chkFileExclude
            // 
            this.chkFileExclude.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkFileExclude.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkFileExclude.Location = new System.Drawing.Point(64, 15);
            this.chkFileExclude.Name = "chkFileExclude";
            this.chkFileExclude.Size = new System.Drawing.Size(72, 41);
            this.chkFileExclude.TabIndex = 2;
            this.chkFileExclude.Text = "Exclude from Results*";
            this.chkFileExclude.CheckedChanged += new System.EventHandler(this.chkFileExclude_CheckedChanged);
            // 
            // btnFileTypeAdd
            // 
            this.btnFileTypeAdd.Location = new System.Drawing.Point(64, 64);
            this.btnFileTypeAdd.Name = "btnFileTypeAdd";
            // Mono draws no text on a button lower than 22; btnFileTypeRemove, btnTermAdd and btnTermRemove are as high.
            this.btnFileTypeAdd.Size = new System.Drawing.Size(16, 22);
            this.btnFileTypeAdd.TabIndex = 1;
            this.btnFileTypeAdd.Text = "+";
            this.btnFileTypeAdd.Click += new System.EventHandler(this.btnFileTypeAdd_Click);
            // 
            // btnFileTypeRemove
            // 
            this.btnFileTypeRemove.Location = new System.Drawing.Point(80, 64);
            this.btnFileTypeRemove.Name = "btnFileTypeRemove";
            this.btnFileTypeRemove.Size = new System.Drawing.Size(16, 22);
            this.btnFileTypeRemove.TabIndex = 4;
            this.btnFileTypeRemove.Text = "-";
            this.btnFileTypeRemove.Click += new System.EventHandler(this.btnFileTypeRemove_Click);
            // 
            // lstFileTypes
            // 
            this.lstFileTypes.Location = new System.Drawing.Point(8, 15);
            this.lstFileTypes.Name = "lstFileTypes";
            this.lstFileTypes.Size = new System.Drawing.Size(48, 43);
            this.lstFileTypes.TabIndex = 3;
            this.lstFileTypes.SelectedIndexChanged += new System.EventHandler(this.lstFileTypes_SelectedIndexChanged);
            // 
            // txtFileType
            // 
            this.txtFileType.Location = new System.Drawing.Point(8, 64);
            this.txtFileType.Name = "txtFileType";
            this.txtFileType.Size = new System.Drawing.Size(48, 20);
            this.txtFileType.TabIndex = 0;
            this.txtFileType.Text = "";
            // 
            // txtSite
            // 
            this.txtSite.Location = new System.Drawing.Point(104, 344);
            this.txtSite.Name = "txtSite";
            this.txtSite.Size = new System.Drawing.Size(208, 20);
            this.txtSite.TabIndex = 4;
            this.txtSite.Text = "";
            // 
            // chkSite
            // 
            this.chkSite.Location = new System.Drawing.Point(16, 344);
            this.chkSite.Name = "chkSite";
            this.chkSite.Size = new System.Drawing.Size(88, 32);
            this.chkSite.TabIndex = 3;
            this.chkSite.Text = "Search in Site* :";
            this.chkSite.CheckedChanged += new System.EventHandler(this.chkSite_CheckedChanged);
            // 
            // grpDateRange
            // 
            this.grpDateRange.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.chkUseDateRange,
                                                                                       this.dtTo,
                                                                                       this.dtFrom,
                                                                                       this.lblTo,
                                                                                       this.lblFrom});
            this.grpDateRange.Location = new System.Drawing.Point(8, 240);
            this.grpDateRange.Name = "grpDateRange";
            this.grpDateRange.Size = new System.Drawing.Size(152, 96);
            this.grpDateRange.TabIndex = 1;
            this.grpDateRange.TabStop = false;
            // 
            // chkUseDateRange
            // 
            this.chkUseDateRange.Location = new System.Drawing.Point(16, 0);
            this.chkUseDateRange.Name = "chkUseDateRange";
            this.chkUseDateRange.Size = new System.Drawing.Size(112, 16);
            this.chkUseDateRange.TabIndex = 0;
            this.chkUseDateRange.Text = "Date Range*";
            this.chkUseDateRange.CheckedChanged += new System.EventHandler(this.chkUseDateRange_CheckedChanged);
            // 
            // dtTo
            // 
            this.dtTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtTo.Location = new System.Drawing.Point(56, 56);
            this.dtTo.Name = "dtTo";
            this.dtTo.Size = new System.Drawing.Size(88, 20);
            this.dtTo.TabIndex = 4;
            this.dtTo.ValueChanged += new System.EventHandler(this.dtTo_ValueChanged);
            // 
            // dtFrom
            // 
            this.dtFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtFrom.Location = new System.Drawing.Point(56, 24);
            this.dtFrom.Name = "dtFrom";
            this.dtFrom.Size = new System.Drawing.Size(88, 20);
            this.dtFrom.TabIndex = 2;
            this.dtFrom.ValueChanged += new System.EventHandler(this.dtFrom_ValueChanged);
            // 
            // lblTo
            // 
            this.lblTo.Location = new System.Drawing.Point(8, 56);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(40, 20);
            this.lblTo.TabIndex = 3;
            this.lblTo.Text = "To :";
            // 
            // lblFrom
            // 
            this.lblFrom.Location = new System.Drawing.Point(8, 24);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(40, 20);
            this.lblFrom.TabIndex = 1;
            this.lblFrom.Text = "From :";
            // 
            // grpTerms
            // 
            this.grpTerms.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.chkOR,
                                                                                   this.lstTerms,
                                                                                   this.rdbNormal,
                                                                                   this.rdbForce,
                                                                                   this.rdbExclude,
                                                                                   this.btnTermRemove,
                                                                                   this.btnTermAdd,
                                                                                   this.txtTerm,
                                                                                   this.grpScope});
            this.grpTerms.Location = new System.Drawing.Point(8, 8);
            this.grpTerms.Name = "grpTerms";
            this.grpTerms.Size = new System.Drawing.Size(304, 224);
            this.grpTerms.TabIndex = 0;
            this.grpTerms.TabStop = false;
            this.grpTerms.Text = "Search Terms";
            // 
            // chkOR
            // 
            this.chkOR.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkOR.Location = new System.Drawing.Point(184, 24);
            this.chkOR.Name = "chkOR";
            this.chkOR.Size = new System.Drawing.Size(32, 20);
            this.chkOR.TabIndex = 2;
            this.chkOR.Text = "OR";
            this.chkOR.CheckedChanged += new System.EventHandler(this.chkOR_CheckedChanged);
            // 
            // lstTerms
            // 
            this.lstTerms.Location = new System.Drawing.Point(8, 48);
            this.lstTerms.Name = "lstTerms";
            this.lstTerms.Size = new System.Drawing.Size(208, 82);
            this.lstTerms.TabIndex = 3;
            this.lstTerms.SelectedIndexChanged += new System.EventHandler(this.lstTerms_SelectedIndexChanged);
            // 
            // rdbNormal
            // 
            this.rdbNormal.Location = new System.Drawing.Point(224, 48);
            this.rdbNormal.Name = "rdbNormal";
            this.rdbNormal.Size = new System.Drawing.Size(64, 24);
            this.rdbNormal.TabIndex = 5;
            this.rdbNormal.TabStop = true;
            this.rdbNormal.Text = "Normal";
            this.rdbNormal.CheckedChanged += new System.EventHandler(this.rdbNormal_CheckedChanged);
            // 
            // rdbForce
            // 
            this.rdbForce.Location = new System.Drawing.Point(224, 96);
            this.rdbForce.Name = "rdbForce";
            this.rdbForce.Size = new System.Drawing.Size(64, 24);
            this.rdbForce.TabIndex = 7;
            this.rdbForce.TabStop = true;
            this.rdbForce.Text = "Force";
            this.rdbForce.CheckedChanged += new System.EventHandler(this.rdbForce_CheckedChanged);
            // 
            // rdbExclude
            // 
            this.rdbExclude.Location = new System.Drawing.Point(224, 72);
            this.rdbExclude.Name = "rdbExclude";
            this.rdbExclude.Size = new System.Drawing.Size(64, 24);
            this.rdbExclude.TabIndex = 6;
            this.rdbExclude.TabStop = true;
            this.rdbExclude.Text = "Exclude";
            this.rdbExclude.CheckedChanged += new System.EventHandler(this.rdbExclude_CheckedChanged);
            // 
            // btnTermRemove
            // 
            this.btnTermRemove.Location = new System.Drawing.Point(168, 24);
            this.btnTermRemove.Name = "btnTermRemove";
            this.btnTermRemove.Size = new System.Drawing.Size(16, 22);
            this.btnTermRemove.TabIndex = 4;
            this.btnTermRemove.Text = "-";
            this.btnTermRemove.Click += new System.EventHandler(this.btnTermRemove_Click);
            // 
            // btnTermAdd
            // 
            this.btnTermAdd.Location = new System.Drawing.Point(152, 24);
            this.btnTermAdd.Name = "btnTermAdd";
            this.btnTermAdd.Size = new System.Drawing.Size(16, 22);
            this.btnTermAdd.TabIndex = 1;
            this.btnTermAdd.Text = "+";
            this.btnTermAdd.Click += new System.EventHandler(this.btnTermAdd_Click);
            // 
            // txtTerm
            // 
            this.txtTerm.Location = new System.Drawing.Point(8, 24);
            this.txtTerm.Name = "txtTerm";
            this.txtTerm.Size = new System.Drawing.Size(136, 20);
            this.txtTerm.TabIndex = 0;
            this.txtTerm.Text = "";
            // 
            // grpScope
            // 
            this.grpScope.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.rdbTitle,
                                                                                   this.rdbURL,
                                                                                   this.rdbLink,
                                                                                   this.rdbText,
                                                                                   this.rdbAll,
                                                                                   this.chkApplyToAll});
            this.grpScope.Location = new System.Drawing.Point(8, 136);
            this.grpScope.Name = "grpScope";
            this.grpScope.Size = new System.Drawing.Size(280, 72);
            this.grpScope.TabIndex = 9;
            this.grpScope.TabStop = false;
            this.grpScope.Text = "Term scope*";
            // 
            // rdbTitle
            // 
            this.rdbTitle.Location = new System.Drawing.Point(62, 16);
            this.rdbTitle.Name = "rdbTitle";
            this.rdbTitle.Size = new System.Drawing.Size(48, 32);
            this.rdbTitle.TabIndex = 1;
            this.rdbTitle.TabStop = true;
            this.rdbTitle.Text = "Title Only";
            this.rdbTitle.CheckedChanged += new System.EventHandler(this.rdbTitle_CheckedChanged);
            // 
            // rdbURL
            // 
            this.rdbURL.Location = new System.Drawing.Point(116, 16);
            this.rdbURL.Name = "rdbURL";
            this.rdbURL.Size = new System.Drawing.Size(48, 32);
            this.rdbURL.TabIndex = 2;
            this.rdbURL.TabStop = true;
            this.rdbURL.Text = "URL Only";
            this.rdbURL.CheckedChanged += new System.EventHandler(this.rdbURL_CheckedChanged);
            // 
            // rdbLink
            // 
            this.rdbLink.Location = new System.Drawing.Point(170, 16);
            this.rdbLink.Name = "rdbLink";
            this.rdbLink.Size = new System.Drawing.Size(48, 32);
            this.rdbLink.TabIndex = 3;
            this.rdbLink.TabStop = true;
            this.rdbLink.Text = "Link Only";
            this.rdbLink.CheckedChanged += new System.EventHandler(this.rdbLink_CheckedChanged);
            // 
            // rdbText
            // 
            this.rdbText.Location = new System.Drawing.Point(224, 16);
            this.rdbText.Name = "rdbText";
            this.rdbText.Size = new System.Drawing.Size(48, 32);
            this.rdbText.TabIndex = 4;
            this.rdbText.TabStop = true;
            this.rdbText.Text = "Text Only";
            this.rdbText.CheckedChanged += new System.EventHandler(this.rdbText_CheckedChanged);
            // 
            // rdbAll
            // 
            this.rdbAll.Location = new System.Drawing.Point(16, 16);
            this.rdbAll.Name = "rdbAll";
            this.rdbAll.Size = new System.Drawing.Size(40, 32);
            this.rdbAll.TabIndex = 0;
            this.rdbAll.TabStop = true;
            this.rdbAll.Text = "All";
            this.rdbAll.CheckedChanged += new System.EventHandler(this.rdbAll_CheckedChanged);
            // 
            // chkApplyToAll
            // 
            this.chkApplyToAll.Location = new System.Drawing.Point(16, 48);
            this.chkApplyToAll.Name = "chkApplyToAll";
            this.chkApplyToAll.Size = new System.Drawing.Size(88, 16);
            this.chkApplyToAll.TabIndex = 8;
            this.chkApplyToAll.Text = "Apply To All";
            this.chkApplyToAll.CheckedChanged += new System.EventHandler(this.chkApplyToAll_CheckedChanged);
            // 
            // tabPageCountry
            // 
            this.tabPageCountry.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                         this.grpRestricts,
                                                                                         this.grpLanguage});
            this.tabPageCountry.Location = new System.Drawing.Point(4, 22);
            this.tabPageCountry.Name = "tabPageCountry";
            this.tabPageCountry.Size = new System.Drawing.Size(328, 382);
            this.tabPageCountry.TabIndex = 1;
            this.tabPageCountry.Text = "Web Search Specialization";
            // 
            // grpRestricts
            // 
            this.grpRestricts.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                       this.btnAddTopic,
                                                                                       this.chkRestrictExclude,
                                                                                       this.chkORRestrict,
                                                                                       this.btnRemoveRestrict,
                                                                                       this.btnAddCountry,
                                                                                       this.lstTopics,
                                                                                       this.lstCountries,
                                                                                       this.lstRestricts});
            this.grpRestricts.Location = new System.Drawing.Point(16, 120);
            this.grpRestricts.Name = "grpRestricts";
            this.grpRestricts.Size = new System.Drawing.Size(296, 240);
            this.grpRestricts.TabIndex = 1;
            this.grpRestricts.TabStop = false;
            this.grpRestricts.Text = "Countries And Topics*";
            // 
            // btnAddTopic
            // 
            this.btnAddTopic.Location = new System.Drawing.Point(136, 120);
            this.btnAddTopic.Name = "btnAddTopic";
            this.btnAddTopic.Size = new System.Drawing.Size(24, 24);
            this.btnAddTopic.TabIndex = 10;
            this.btnAddTopic.Text = "+";
            this.btnAddTopic.Click += new System.EventHandler(this.btnAddTopic_Click);
            // 
            // chkRestrictExclude
            // 
            this.chkRestrictExclude.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkRestrictExclude.Location = new System.Drawing.Point(80, 184);
            this.chkRestrictExclude.Name = "chkRestrictExclude";
            this.chkRestrictExclude.Size = new System.Drawing.Size(56, 24);
            this.chkRestrictExclude.TabIndex = 9;
            this.chkRestrictExclude.Text = "Exclude";
            this.chkRestrictExclude.CheckedChanged += new System.EventHandler(this.chkRestrictExclude_CheckedChanged);
            // 
            // chkORRestrict
            // 
            this.chkORRestrict.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkORRestrict.Location = new System.Drawing.Point(48, 184);
            this.chkORRestrict.Name = "chkORRestrict";
            this.chkORRestrict.Size = new System.Drawing.Size(32, 24);
            this.chkORRestrict.TabIndex = 8;
            this.chkORRestrict.Text = "OR";
            this.chkORRestrict.CheckedChanged += new System.EventHandler(this.chkORRestrict_CheckedChanged);
            // 
            // btnRemoveRestrict
            // 
            this.btnRemoveRestrict.Location = new System.Drawing.Point(16, 184);
            this.btnRemoveRestrict.Name = "btnRemoveRestrict";
            this.btnRemoveRestrict.Size = new System.Drawing.Size(32, 24);
            this.btnRemoveRestrict.TabIndex = 7;
            this.btnRemoveRestrict.Text = "-";
            this.btnRemoveRestrict.Click += new System.EventHandler(this.btnRemoveRestrict_Click);
            // 
            // btnAddCountry
            // 
            this.btnAddCountry.Location = new System.Drawing.Point(136, 48);
            this.btnAddCountry.Name = "btnAddCountry";
            this.btnAddCountry.Size = new System.Drawing.Size(24, 24);
            this.btnAddCountry.TabIndex = 6;
            this.btnAddCountry.Text = "+";
            this.btnAddCountry.Click += new System.EventHandler(this.btnAddCountry_Click);
            // 
            // lstTopics
            // 
            this.lstTopics.Location = new System.Drawing.Point(168, 96);
            this.lstTopics.Name = "lstTopics";
            this.lstTopics.Size = new System.Drawing.Size(112, 69);
            this.lstTopics.TabIndex = 2;
            // 
            // lstCountries
            // 
            this.lstCountries.Location = new System.Drawing.Point(168, 24);
            this.lstCountries.Name = "lstCountries";
            this.lstCountries.Size = new System.Drawing.Size(112, 69);
            this.lstCountries.TabIndex = 1;
            // 
            // lstRestricts
            // 
            this.lstRestricts.Location = new System.Drawing.Point(16, 24);
            this.lstRestricts.Name = "lstRestricts";
            this.lstRestricts.Size = new System.Drawing.Size(112, 147);
            this.lstRestricts.TabIndex = 0;
            this.lstRestricts.SelectedIndexChanged += new System.EventHandler(this.lstRestricts_SelectedIndexChanged);
            // 
            // grpLanguage
            // 
            this.grpLanguage.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.chkLangExclude,
                                                                                      this.chkLangOR,
                                                                                      this.btnRemoveLanguage,
                                                                                      this.btnAddLanguage,
                                                                                      this.cmbLanguage,
                                                                                      this.lstLanguage});
            this.grpLanguage.Location = new System.Drawing.Point(16, 8);
            this.grpLanguage.Name = "grpLanguage";
            this.grpLanguage.Size = new System.Drawing.Size(296, 104);
            this.grpLanguage.TabIndex = 0;
            this.grpLanguage.TabStop = false;
            this.grpLanguage.Text = "Languages*";
            // 
            // chkLangExclude
            // 
            this.chkLangExclude.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkLangExclude.Location = new System.Drawing.Point(224, 56);
            this.chkLangExclude.Name = "chkLangExclude";
            this.chkLangExclude.Size = new System.Drawing.Size(56, 24);
            this.chkLangExclude.TabIndex = 5;
            this.chkLangExclude.Text = "Exclude";
            this.chkLangExclude.CheckedChanged += new System.EventHandler(this.chkLangExclude_CheckedChanged);
            // 
            // chkLangOR
            // 
            this.chkLangOR.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkLangOR.Location = new System.Drawing.Point(192, 56);
            this.chkLangOR.Name = "chkLangOR";
            this.chkLangOR.Size = new System.Drawing.Size(32, 24);
            this.chkLangOR.TabIndex = 4;
            this.chkLangOR.Text = "OR";
            this.chkLangOR.CheckedChanged += new System.EventHandler(this.chkLangOR_CheckedChanged);
            // 
            // btnRemoveLanguage
            // 
            this.btnRemoveLanguage.Location = new System.Drawing.Point(160, 56);
            this.btnRemoveLanguage.Name = "btnRemoveLanguage";
            this.btnRemoveLanguage.Size = new System.Drawing.Size(32, 24);
            this.btnRemoveLanguage.TabIndex = 3;
            this.btnRemoveLanguage.Text = "-";
            this.btnRemoveLanguage.Click += new System.EventHandler(this.btnRemoveLanguage_Click);
            // 
            // btnAddLanguage
            // 
            this.btnAddLanguage.Location = new System.Drawing.Point(128, 56);
            this.btnAddLanguage.Name = "btnAddLanguage";
            this.btnAddLanguage.Size = new System.Drawing.Size(32, 24);
            this.btnAddLanguage.TabIndex = 1;
            this.btnAddLanguage.Text = "+";
            this.btnAddLanguage.Click += new System.EventHandler(this.btnAddLanguage_Click);
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.Location = new System.Drawing.Point(128, 24);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(152, 21);
            this.cmbLanguage.TabIndex = 0;
            // 
            // lstLanguage
            // 
            this.lstLanguage.Location = new System.Drawing.Point(16, 24);
            this.lstLanguage.Name = "lstLanguage";
            this.lstLanguage.Size = new System.Drawing.Size(104, 69);
            this.lstLanguage.TabIndex = 2;
            this.lstLanguage.SelectedIndexChanged += new System.EventHandler(this.lstLanguage_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(81, 448);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(193, 448);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            // 
            // lblClear
            // 
            this.lblClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblClear.Location = new System.Drawing.Point(8, 424);
            this.lblClear.Name = "lblClear";
            this.lblClear.Size = new System.Drawing.Size(336, 20);
            this.lblClear.TabIndex = 3;
            this.lblClear.Text = "(*) These options only affect web search";
            // 
            // AdvancedSearch
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 479);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.lblClear,
                                                                          this.btnCancel,
                                                                          this.btnOK,
                                                                          this.tabSettings});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedSearch";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Search";
            this.Load += new System.EventHandler(this.AdvancedSearch_Load);
            this.tabSettings.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.grpFileTypes.ResumeLayout(false);
            this.grpDateRange.ResumeLayout(false);
            this.grpTerms.ResumeLayout(false);
            this.grpScope.ResumeLayout(false);
            this.tabPageCountry.ResumeLayout(false);
            this.grpRestricts.ResumeLayout(false);
            this.grpLanguage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Fills every control from Config. It then calls the change handlers directly, so the
        /// enabled states and the shared boxes match the selected entries.
        /// </summary>
        private void AdvancedSearch_Load(object sender, System.EventArgs e) {
            for(int i=0; i < this.Config.Terms.Count; i++) {
                this.lstTerms.Items.Add(((SearchTerm)this.Config.Terms[i]).Term);
            }
            if (this.Config.Terms.Count > 0) {
                // Setting the selection raises lstTerms_SelectedIndexChanged. That handler checks
                // radio buttons whose own handlers write the first term's values back into that
                // term.
                this.lstTerms.SelectedIndex = 0;
            }
            for(int i=0; i < this.Config.FileTypes.Count; i++) {
                this.lstFileTypes.Items.Add(((SearchFileType)this.Config.FileTypes[i]).Ext);
            }
            // Each of these assignments can raise its change handler. The handler writes the same
            // value back into Config.
            this.chkUseDateRange.Checked = this.Config.UseDateRange;
            this.dtFrom.Value = this.Config.StartDate;
            this.dtTo.Value = this.Config.EndDate;
            this.chkSite.Checked = this.Config.UseSite;
            this.txtSite.Text = this.Config.Site;
            // These handlers are called directly with null arguments because setting Checked
            // raises no event when the value does not change. For example, a false UseSite on an
            // unchecked box raises nothing, yet txtSite and the date pickers must still be enabled
            // to match their boxes.
            chkSite_CheckedChanged(null, null);
            chkUseDateRange_CheckedChanged(null, null);
            chkOR_CheckedChanged(null, null);
            lstTerms_SelectedIndexChanged(null, null);
            lstFileTypes_SelectedIndexChanged(null, null);

            // The combo box is filled in LanguageNames order, so a combo index equals a
            // LanguageID. btnAddLanguage_Click relies on this.
            for (int i = 0; i < SearchLanguage.LanguageNames.Length; i++) {
                this.cmbLanguage.Items.Add(SearchLanguage.LanguageNames[i]);
            }
            for (int i = 0; i < this.Config.Languages.Count; i++) {
                // Each stored LanguageID must be a valid index into LanguageNames; otherwise this
                // array lookup throws.
                this.lstLanguage.Items.Add(SearchLanguage.LanguageNames[((SearchLanguage)this.Config.Languages[i]).LanguageID]);
            }
            if (this.Config.Languages.Count > 0) {
                this.lstLanguage.SelectedIndex = 0;
            }
            lstLanguage_SelectedIndexChanged(null, null);


            // As with languages, the index in lstCountries or lstTopics equals the RestrictID
            // stored for a country or topic restrict.
            for (int i = 0; i < SearchRestrict.CountryNames.Length; i++) {
                this.lstCountries.Items.Add(SearchRestrict.CountryNames[i]);
            }
            for (int i = 0; i < SearchRestrict.TopicNames.Length; i++) {
                this.lstTopics.Items.Add(SearchRestrict.TopicNames[i]);
            }
            for (int i = 0; i < this.Config.Restricts.Count; i++) {
                // Country restricts take their name from CountryNames, and every other type takes
                // it from TopicNames. RestrictID indexes the chosen array.
                if (((SearchRestrict)this.Config.Restricts[i]).Type == SearchRestrictType.Country) {
                    this.lstRestricts.Items.Add(SearchRestrict.CountryNames[((SearchRestrict)this.Config.Restricts[i]).RestrictID]);
                } else {
                    this.lstRestricts.Items.Add(SearchRestrict.TopicNames[((SearchRestrict)this.Config.Restricts[i]).RestrictID]);
                }
            }
            if (this.Config.Restricts.Count > 0) {
                this.lstRestricts.SelectedIndex = 0;
            }
            lstRestricts_SelectedIndexChanged(null, null);

            // Any shared modifier other than None means Apply To All was in use. Setting this box
            // raises chkApplyToAll_CheckedChanged when the value changes, which shows All: the
            // selection is shown again, now with the shared modifier.
            chkApplyToAll.Checked = this.Config.Modifier != SearchTermModifer.None;
            // The direct call refreshes the scope and OR controls even when the assignment above
            // left the box unchanged and raised no event.
            lstTerms_SelectedIndexChanged(null, null);
            EnableControls();
        }

        /// <summary>
        /// The text is checked and stored trimmed, so "  news " is added as "news", and blank input
        /// adds nothing.
        /// </summary>
        private void btnTermAdd_Click(object sender, System.EventArgs e) {
            if (!CheckAdd(lstTerms, txtTerm.Text.Trim())) {
                return;
            }
            SearchTerm t = new SearchTerm();
            t.Term = txtTerm.Text.Trim();
            int x = this.lstTerms.Items.Add(t.Term);
            Config.Terms.Add(t);
            txtTerm.Text = "";
            // Selecting the new row raises lstTerms_SelectedIndexChanged, which reads
            // Config.Terms[x]. The term must therefore be in Config before this line runs.
            this.lstTerms.SelectedIndex = x;
            EnableControls();
        }

        /// <summary>
        /// Config is shortened before the list. Any selection-change handler raised by removing the
        /// list item then indexes the already shortened collection.
        /// </summary>
        private void btnTermRemove_Click(object sender, System.EventArgs e) {
            int x = this.lstTerms.SelectedIndex;
            if (x >= 0) {
                Config.Terms.RemoveAt(x);
                lstTerms.Items.RemoveAt(x);
            }
            EnableControls();
        }

        /// <summary>
        /// Shows the selected term's settings. Setting each Checked property raises the matching
        /// handler, which writes the shown value back to the place it was read from.
        /// </summary>
        private void lstTerms_SelectedIndexChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                SearchTerm T = (SearchTerm)Config.Terms[index];
                switch(T.Inclusion) {
                    case SearchInclusion.Normal:
                        rdbNormal.Checked = true;
                        break;
                    case SearchInclusion.Exclude:
                        rdbExclude.Checked = true;
                        break;
                    case SearchInclusion.Force:
                        rdbForce.Checked = true;
                        break;
                }
                // The scope comes from the shared Config.Modifier while Apply To All is checked,
                // and from the term's own Modifier otherwise. For example, a term with Title and a
                // shared Url shows URL Only when the box is checked.
                SearchTermModifer mod;
                if (chkApplyToAll.Checked) {
                    mod = this.Config.Modifier;
                } else {
                    mod = T.Modifier;
                }
                switch (mod) {
                    case SearchTermModifer.None:
                        rdbAll.Checked = true;
                        break;
                    case SearchTermModifer.Body:
                        rdbText.Checked = true;
                        break;
                    case SearchTermModifer.Link:
                        rdbLink.Checked = true;
                        break;
                    case SearchTermModifer.Title:
                        rdbTitle.Checked = true;
                        break;
                    case SearchTermModifer.Url:
                        rdbURL.Checked = true;
                        break;
                }
                chkOR.Checked = T.OrPrev;
            } else {
                rdbAll.Checked = true;
                rdbNormal.Checked = true;
                chkOR.Checked = false;
            }
            EnableControls();
        }

        /// <summary>
        /// The handler does not look at rdbNormal.Checked. It writes Normal whenever this button
        /// raises CheckedChanged, and the radio buttons below follow the same pattern.
        /// </summary>
        private void rdbNormal_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                ((SearchTerm)Config.Terms[index]).Inclusion = SearchInclusion.Normal;
            }
            EnableControls();
        }

        private void rdbExclude_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                ((SearchTerm)Config.Terms[index]).Inclusion = SearchInclusion.Exclude;
            }
            EnableControls();
        }

        private void rdbForce_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                ((SearchTerm)Config.Terms[index]).Inclusion = SearchInclusion.Force;
            }
            EnableControls();
        }

        /// <summary>
        /// The scope is stored either in the selected term or in the shared Config.Modifier,
        /// depending on Apply To All. With no term selected, nothing is stored, even in shared
        /// mode.
        /// </summary>
        private void rdbAll_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                if (!this.chkApplyToAll.Checked) {
                    ((SearchTerm)Config.Terms[index]).Modifier = SearchTermModifer.None;
                } else {
                    Config.Modifier = SearchTermModifer.None;
                }
            }
            EnableControls();
        }

        private void rdbTitle_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                if (!this.chkApplyToAll.Checked) {
                    ((SearchTerm)Config.Terms[index]).Modifier = SearchTermModifer.Title;
                } else {
                    Config.Modifier = SearchTermModifer.Title;
                }
            }
            EnableControls();
        }

        private void rdbURL_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                if (!this.chkApplyToAll.Checked) {
                    ((SearchTerm)Config.Terms[index]).Modifier = SearchTermModifer.Url;
                } else {
                    Config.Modifier = SearchTermModifer.Url;
                }
            }
            EnableControls();
        }

        private void rdbLink_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                if (!this.chkApplyToAll.Checked) {
                    ((SearchTerm)Config.Terms[index]).Modifier = SearchTermModifer.Link;
                } else {
                    Config.Modifier = SearchTermModifer.Link;
                }
            }
            EnableControls();
        }

        private void rdbText_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                if (!this.chkApplyToAll.Checked) {
                    ((SearchTerm)Config.Terms[index]).Modifier = SearchTermModifer.Body;
                } else {
                    Config.Modifier = SearchTermModifer.Body;
                }
            }
            EnableControls();
        }

        /// <summary>
        /// Stores the box in the selected term's OrPrev. EnableControls disables the box while the
        /// first term is selected.
        /// </summary>
        private void chkOR_CheckedChanged(object sender, System.EventArgs e) {
            int index = lstTerms.SelectedIndex;
            if (index >= 0) {
                ((SearchTerm)Config.Terms[index]).OrPrev = chkOR.Checked;
            }
            EnableControls();
        }

        /// <summary>
        /// Called directly from Load as well. There it only makes the pickers' enabled state follow
        /// the box, because the stored flag is unchanged.
        /// </summary>
        private void chkUseDateRange_CheckedChanged(object sender, System.EventArgs e) {
            dtFrom.Enabled = chkUseDateRange.Checked;
            dtTo.Enabled = chkUseDateRange.Checked;
            Config.UseDateRange = chkUseDateRange.Checked;
        }

        private void chkSite_CheckedChanged(object sender, System.EventArgs e) {
            txtSite.Enabled = chkSite.Checked;
            Config.UseSite = chkSite.Checked;
        }

        /// <summary>
        /// This keeps Config.StartDate current on every change. The picker is read again on OK.
        /// </summary>
        private void dtFrom_ValueChanged(object sender, System.EventArgs e) {
            Config.StartDate = dtFrom.Value;
        }

        private void dtTo_ValueChanged(object sender, System.EventArgs e) {
            Config.EndDate = dtTo.Value;
        }

        /// <summary>
        /// txtSite has no change handler, so Site reaches Config only here. The button's
        /// DialogResult of OK is what ends the dialog.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e) {
            Config.Site = txtSite.Text;
            Config.StartDate = dtFrom.Value;
            Config.EndDate = dtTo.Value;
            EnableControls();
        }

        /// <summary>
        /// Turning Apply To All off resets the shared modifier to None. In both directions the
        /// scope radios return to All, so the display no longer shows a value from the other mode.
        /// </summary>
        private void chkApplyToAll_CheckedChanged(object sender, System.EventArgs e) {
            if (!chkApplyToAll.Checked) {
                Config.Modifier = SearchTermModifer.None;
            }
            rdbAll.Checked = true;
            EnableControls();
        }

        /// <summary>
        /// With no selection, the box keeps whatever state it had. EnableControls disables it once
        /// the list is empty.
        /// </summary>
        private void lstFileTypes_SelectedIndexChanged(object sender, System.EventArgs e) {
            int i = lstFileTypes.SelectedIndex;
            if (i >= 0) {
                chkFileExclude.Checked = ((SearchFileType)Config.FileTypes[i]).Exclude;
            }
            EnableControls();
        }

        /// <summary>
        /// This also runs when lstFileTypes_SelectedIndexChanged sets the box, and then it writes
        /// back the value just read.
        /// </summary>
        private void chkFileExclude_CheckedChanged(object sender, System.EventArgs e) {
            int i = lstFileTypes.SelectedIndex;
            if (i >= 0) {
                ((SearchFileType)Config.FileTypes[i]).Exclude = chkFileExclude.Checked;
            }
            EnableControls();
        }

        /// <summary>
        /// The entry is checked and stored trimmed. FileTypes is added before the selection so
        /// that lstFileTypes_SelectedIndexChanged finds the entry.
        /// </summary>
        private void btnFileTypeAdd_Click(object sender, System.EventArgs e) {
            if (!CheckAdd(lstFileTypes, txtFileType.Text.Trim())) {
                return;
            }
            SearchFileType f = new SearchFileType();
            // CheckAdd compares exact text, so "pdf" and "PDF" both count as new entries.
            f.Ext = txtFileType.Text.Trim();
            int x = this.lstFileTypes.Items.Add(f.Ext);
            Config.FileTypes.Add(f);
            this.txtFileType.Text = "";
            this.lstFileTypes.SelectedIndex = x;
            EnableControls();
        }

        /// <summary>
        /// As with terms, Config is shortened before the list so that the collection and the list
        /// stay in step.
        /// </summary>
        private void btnFileTypeRemove_Click(object sender, System.EventArgs e) {
            int x = this.lstFileTypes.SelectedIndex;
            if (x >= 0) {
                Config.FileTypes.RemoveAt(x);
                lstFileTypes.Items.RemoveAt(x);
            }
            EnableControls();
        }

        /// <summary>
        /// The combo is a DropDownList, so its index stays -1 until a language is picked. In that
        /// case nothing is added.
        /// </summary>
        private void btnAddLanguage_Click(object sender, System.EventArgs e) {
            if (this.cmbLanguage.SelectedIndex > -1) {
                if (!CheckAdd(lstLanguage, SearchLanguage.LanguageNames[this.cmbLanguage.SelectedIndex])) {
                    return;
                }
                SearchLanguage l = new SearchLanguage();
                // The combo index is used directly as LanguageID because the combo was filled in
                // LanguageNames order.
                l.LanguageID = this.cmbLanguage.SelectedIndex;
                int x = this.lstLanguage.Items.Add(SearchLanguage.LanguageNames[this.cmbLanguage.SelectedIndex]);
                Config.Languages.Add(l);
                this.lstLanguage.SelectedIndex = x;
            }
            EnableControls();
        }

        private void btnRemoveLanguage_Click(object sender, System.EventArgs e) {
            int x = this.lstLanguage.SelectedIndex;
            if (x >= 0) {
                Config.Languages.RemoveAt(x);
                lstLanguage.Items.RemoveAt(x);
            }
            EnableControls();
        }

        /// <summary>
        /// Stores the box in the selected language's OrPrev. EnableControls disables the box for
        /// the first language.
        /// </summary>
        private void chkLangOR_CheckedChanged(object sender, System.EventArgs e) {
            int i = lstLanguage.SelectedIndex;
            if (i >= 0) {
                ((SearchLanguage)Config.Languages[i]).OrPrev = chkLangOR.Checked;
            }
            EnableControls();
        }

        private void chkLangExclude_CheckedChanged(object sender, System.EventArgs e) {
            int i = lstLanguage.SelectedIndex;
            if (i >= 0) {
                ((SearchLanguage)Config.Languages[i]).Exclude = chkLangExclude.Checked;
            }
            EnableControls();
        }

        /// <summary>
        /// Assigning these boxes raises their handlers, which store the same values back into the
        /// selected language. With no selection, both boxes are cleared and nothing is stored.
        /// </summary>
        private void lstLanguage_SelectedIndexChanged(object sender, System.EventArgs e) {
            int i = lstLanguage.SelectedIndex;
            if (i >= 0) {
                chkLangExclude.Checked = ((SearchLanguage)Config.Languages[i]).Exclude;
                chkLangOR.Checked = ((SearchLanguage)Config.Languages[i]).OrPrev;
            } else {
                chkLangExclude.Checked = false;
                chkLangOR.Checked = false;
            }
            EnableControls();
        }

        /// <summary>
        /// Nothing is added unless a country is selected. Its index in lstCountries becomes the
        /// RestrictID.
        /// </summary>
        private void btnAddCountry_Click(object sender, System.EventArgs e) {
            if (this.lstCountries.SelectedIndex > -1) {
                // Countries and topics share lstRestricts, so CheckAdd also rejects a topic whose
                // name matches a country already in the list, and the other way round.
                if (!CheckAdd(lstRestricts, SearchRestrict.CountryNames[this.lstCountries.SelectedIndex])) {
                    return;
                }
                SearchRestrict cr = new SearchRestrict();
                cr.RestrictID = this.lstCountries.SelectedIndex;
                cr.Type = SearchRestrictType.Country;
                int x = this.lstRestricts.Items.Add(SearchRestrict.CountryNames[this.lstCountries.SelectedIndex]);
                Config.Restricts.Add(cr);
                this.lstRestricts.SelectedIndex = x;
            }
            EnableControls();
        }

        /// <summary>
        /// Works like btnAddCountry_Click, but reads lstTopics and stores the Topic type.
        /// </summary>
        private void btnAddTopic_Click(object sender, System.EventArgs e) {
            if (this.lstTopics.SelectedIndex > -1) {
                if (!CheckAdd(lstRestricts, SearchRestrict.TopicNames[this.lstTopics.SelectedIndex])) {
                    return;
                }
                SearchRestrict cr = new SearchRestrict();
                cr.RestrictID = this.lstTopics.SelectedIndex;
                cr.Type = SearchRestrictType.Topic;
                int x = this.lstRestricts.Items.Add(SearchRestrict.TopicNames[this.lstTopics.SelectedIndex]);
                Config.Restricts.Add(cr);
                this.lstRestricts.SelectedIndex = x;
            }
            EnableControls();
        }

        /// <summary>
        /// Config is shortened before the list, as in the other remove handlers.
        /// </summary>
        private void btnRemoveRestrict_Click(object sender, System.EventArgs e) {
            int x = this.lstRestricts.SelectedIndex;
            if (x >= 0) {
                Config.Restricts.RemoveAt(x);
                lstRestricts.Items.RemoveAt(x);
            }
            EnableControls();
        }

        private void chkORRestrict_CheckedChanged(object sender, System.EventArgs e) {
            int i = lstRestricts.SelectedIndex;
            if (i >= 0) {
                ((SearchRestrict)Config.Restricts[i]).OrPrev = chkORRestrict.Checked;
            }
            EnableControls();
        }

        /// <summary>
        /// Sets Exclude on the selected country or topic restrict.
        /// </summary>
        private void chkRestrictExclude_CheckedChanged(object sender, System.EventArgs e) {
            int i = lstRestricts.SelectedIndex;
            if (i >= 0) {
                ((SearchRestrict)Config.Restricts[i]).Exclude = chkRestrictExclude.Checked;
            }
            EnableControls();
        }

        /// <summary>
        /// Mirrors lstLanguage_SelectedIndexChanged for the shared country and topic list.
        /// </summary>
        private void lstRestricts_SelectedIndexChanged(object sender, System.EventArgs e) {
            int i = this.lstRestricts.SelectedIndex;
            if (i >= 0) {
                this.chkRestrictExclude.Checked = ((SearchRestrict)Config.Restricts[i]).Exclude;
                this.chkORRestrict.Checked = ((SearchRestrict)Config.Restricts[i]).OrPrev;
            } else {
                this.chkRestrictExclude.Checked = false;
                this.chkORRestrict.Checked = false;
            }
            EnableControls();
        }

        /// <summary>
        /// Returns false for an empty string, or when any existing item's ToString equals str
        /// exactly and case-sensitively. Callers pass trimmed text, so input made only of spaces
        /// counts as empty and is rejected.
        /// </summary>
        private bool CheckAdd(ListBox lst, string str) {
            if (str.Length == 0) {
                return false;
            }
            for (int i=0; i < lst.Items.Count; i++) {
                if (lst.Items[i].ToString() == str) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Recomputes enabled states from list counts and selections after every change. Remove
        /// buttons and Exclude boxes need only a non-empty list; a click with nothing selected does
        /// nothing because of the x &gt;= 0 check in each remove handler.
        /// </summary>
        private void EnableControls() {
            btnFileTypeRemove.Enabled = (lstFileTypes.Items.Count > 0);
            btnTermRemove.Enabled = (this.lstTerms.Items.Count > 0);
            this.chkRestrictExclude.Enabled = (lstRestricts.Items.Count > 0);
            this.chkFileExclude.Enabled = (lstFileTypes.Items.Count > 0);
            this.chkLangExclude.Enabled = (this.lstLanguage.Items.Count > 0);
            btnTermRemove.Enabled = (this.lstTerms.Items.Count > 0);
            btnTermRemove.Enabled = (this.lstTerms.Items.Count > 0);
            // OR boxes need a selection past index 0. For example, with three terms and the first
            // selected the box is disabled, and selecting the second enables it.
            this.chkOR.Enabled = (this.lstTerms.SelectedIndex > 0);

            btnFileTypeRemove.Enabled = (this.lstFileTypes.Items.Count > 0);
            this.chkFileExclude.Enabled = (this.lstFileTypes.Items.Count > 0);

            btnRemoveLanguage.Enabled = (this.lstLanguage.Items.Count > 0);
            chkLangExclude.Enabled = (this.lstLanguage.Items.Count > 0);

            btnRemoveLanguage.Enabled = (this.lstLanguage.Items.Count > 0);
            this.chkLangExclude.Enabled = (this.lstLanguage.Items.Count > 0);
            this.chkLangOR.Enabled = (this.lstLanguage.SelectedIndex > 0);

            btnRemoveRestrict.Enabled = (lstRestricts.Items.Count > 0);
            this.chkRestrictExclude.Enabled = (lstRestricts.Items.Count > 0);
            // As with chkOR, the restrict OR box stays disabled while nothing is selected or the
            // first restrict is selected.
            this.chkORRestrict.Enabled = (lstRestricts.SelectedIndex > 0);
        }
    }

}
