/*
 * Runs the main window of a search tool: a query typed in the box goes to a Searcher for a web
 * search and a desktop search, and results come back through its Progress, DesktopProgress, Error
 * and CorrectedQuery events, which may be raised off the window's thread. Those handlers move onto
 * the window's thread and queue AddWebRows or AddDesktopRows. These copy only the results not yet
 * held in the two tables of the shared SearchResultsSet, so the grids bound to those tables grow
 * as results arrive. Init must run whenever searchObj is replaced, because it clears the tables,
 * rebinds the grids and hooks the new Searcher's events. A Searcher can be saved to a file and
 * loaded back with BinaryFormatter, and such a file can also be passed as the only command-line
 * argument.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Diagnostics;
using System.Data;
using Microsoft.Win32;
using GUIUtils;

namespace WebSearchAssistant
{
	/// <summary>
	/// Main search window.
	/// </summary>
	public class SearchForm : Form
	{
		#region Variables

        /// <summary>
        /// Cells in a web results row (title with URL, then snippet); desktop rows use one more
        /// cell, for the type name.
        /// </summary>
        private const int ColumnsNum=2;
        private MainMenu mainMenu;
        private MenuItem menuItemFile;
        private Button btnSearch;
        private TextBox txtSearch;
        /// <summary>
        /// The current search; New and Open replace it, after which Init must hook the new object's
        /// events.
        /// </summary>
        private Searcher searchObj;
        /// <summary>
        /// Query, terms, language and restrict passed with every search; Advanced Search replaces
        /// the whole object when it returns OK.
        /// </summary>
        private SearchConfig Config = new SearchConfig();
        private ProgressBar prgSearch;
        /// <summary>
        /// Bound once to AddWebRows, AddDesktopRows and SuggestQuery and then queued with
        /// BeginInvoke, so that work runs on the window's thread after the current handler returns.
        /// </summary>
        private MethodInvoker AddWebRowMethod;
        private MethodInvoker AddDesktopRowMethod;
        private MethodInvoker SuggestQueryMethod;
        private MenuItem menuItemSetKey;
        private MenuItem menuItemSep1;
        private MenuItem menuItemSep2;
        private MenuItem menuItemNew;
        private MenuItem menuItemOpen;
        private MenuItem menuItemSave;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        /// <summary>
        /// Web rows go in table 0 and desktop rows in table 1; the grids, the filter view and the
        /// Add*Rows methods all index the tables by these positions.
        /// </summary>
        private SearchResultsSet Results = new SearchResultsSet();
        private LinkLabel lnkSuggest;
        private MenuItem menuItemTools;
        private MenuItem menuItemAdvancedSearch;
        private DataGrid grdResults;
        private MenuItem menuItemExit;
        private MenuItem menuItemHelp;
        private MenuItem menuItemAbout;
        private TabControl tabControlTypes;
        private TabPage tabPageWeb;
        private TabPage tabPageDesktop;
        private ProgressBar prgDesktopSearch;
        private DataGrid grdDesktopResults;
        private Label lblWebError;
        private Label lblDesktopError;
        private TreeView treeType;
        private ImageList googleIcons;
		private Label lblTitle;
		/// <summary>
		/// Per-type counts of desktop rows, raised in AddDesktopRows and shown by
		/// treeType_AfterSelect; they are reset together with the tables.
		/// </summary>
		private int WebRowNum=0;
		private int EmailRowNum=0;
		private int ChatRowNum=0;
		private int FileRowNum=0;
        private Label lblWebResults;
        private Label lblFilter;
        private Label lblWebCount;
        private Label lblDesktopCount;
        private Button btnMoreDesktop;
        private Button btnMoreWeb;
        private ToolBar tbMain;
        private ToolBarButton toolBarButtonNew;
        private ToolBarButton toolBarButtonOpen;
        private ToolBarButton toolBarButtonSave;
        private ImageList menuImages;
        private ToolBarButton toolBarButtonSep1;
        private ToolBarButton toolBarButtonSearch;
        private ToolBarButton toolBarButtonSep2;
        private ToolBarButton toolBarButtonAbout;
        private LinkLabel lblGoogleSearch;
        private Label lblFilterCount;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The same object is handed to Searcher.ConfigObj, so changes made through Modify are seen
        /// by the searches.
        /// </summary>
        public ApplicationConfig ConfigObject;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds the window, and when exactly one argument is given it loads a saved Searcher from
		/// that path so the window opens on that search.
		/// </summary>
		public SearchForm(ApplicationConfig cfg,string[] args)
		{
            ConfigObject=cfg;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Mono lays out the tab pages' anchored controls while it scales the form for its
            // font and then scales them again: their layout waits until SearchForm_Load.
            tabPageWeb.SuspendLayout();
            tabPageDesktop.SuspendLayout();

            //
            //Delegates for GUI thread calls
            //
            AddWebRowMethod =new MethodInvoker(AddWebRows);
            AddDesktopRowMethod =new MethodInvoker(AddDesktopRows);
            SuggestQueryMethod = new MethodInvoker(SuggestQuery);

            // Set before any Searcher is constructed; it is static, so every Searcher instance
            // shares it.
            Searcher.ConfigObj=ConfigObject;
            searchObj =new Searcher();
            // With any other number of arguments the empty Searcher stays. If the file can't be
            // opened, the FileStream constructor throws out of this constructor, and Main's catch
            // shows the message.
            if(args.Length==1)
            {
                FileStream fileop=new FileStream(args[0], FileMode.Open, FileAccess.Read);
                BinaryFormatter formater=new BinaryFormatter();
                formater.Binder=new SearchFileBinder();
                try
                {
                    // If deserializing fails, the empty Searcher made above stays, and the failure
                    // is reported only by the message box and the debugger log.
                    searchObj=(Searcher)formater.Deserialize(fileop);
                    txtSearch.Text=searchObj.QueryString;
                }
                catch(Exception e)
                {
                    System.Windows.Forms.MessageBox.Show("File Load Failed");
                    Debugger.Log(0,"",e.Message);
                }
                fileop.Close();
            }
            // Hooks this Searcher's events and fills the grids from any results it already holds;
            // SearchForm_Load runs Init again.
            Init();   
		}

		#endregion

		#region Cleanup

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SearchForm));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            this.menuItemOpen = new System.Windows.Forms.MenuItem();
            this.menuItemSave = new System.Windows.Forms.MenuItem();
            this.menuItemSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemSetKey = new System.Windows.Forms.MenuItem();
            this.menuItemSep2 = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItemTools = new System.Windows.Forms.MenuItem();
            this.menuItemAdvancedSearch = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.prgSearch = new System.Windows.Forms.ProgressBar();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.lnkSuggest = new System.Windows.Forms.LinkLabel();
            this.grdResults = new System.Windows.Forms.DataGrid();
            this.tabControlTypes = new System.Windows.Forms.TabControl();
            this.tabPageWeb = new System.Windows.Forms.TabPage();
            this.btnMoreWeb = new System.Windows.Forms.Button();
            this.lblWebCount = new System.Windows.Forms.Label();
            this.lblWebResults = new System.Windows.Forms.Label();
            this.lblWebError = new System.Windows.Forms.Label();
            this.tabPageDesktop = new System.Windows.Forms.TabPage();
            this.lblFilterCount = new System.Windows.Forms.Label();
            this.btnMoreDesktop = new System.Windows.Forms.Button();
            this.lblDesktopCount = new System.Windows.Forms.Label();
            this.lblFilter = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.treeType = new System.Windows.Forms.TreeView();
            this.lblDesktopError = new System.Windows.Forms.Label();
            this.grdDesktopResults = new System.Windows.Forms.DataGrid();
            this.prgDesktopSearch = new System.Windows.Forms.ProgressBar();
            this.googleIcons = new System.Windows.Forms.ImageList(this.components);
            this.tbMain = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonOpen = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSave = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSearch = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonAbout = new System.Windows.Forms.ToolBarButton();
            this.menuImages = new System.Windows.Forms.ImageList(this.components);
            this.lblGoogleSearch = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.grdResults)).BeginInit();
            this.tabControlTypes.SuspendLayout();
            this.tabPageWeb.SuspendLayout();
            this.tabPageDesktop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdDesktopResults)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.menuItemFile,
                                                                                     this.menuItemTools,
                                                                                     this.menuItemHelp});
            // 
            // menuItemFile
            // 
            this.menuItemFile.Index = 0;
            this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.menuItemNew,
                                                                                         this.menuItemOpen,
                                                                                         this.menuItemSave,
                                                                                         this.menuItemSep1,
                                                                                         this.menuItemSetKey,
                                                                                         this.menuItemSep2,
                                                                                         this.menuItemExit});
            this.menuItemFile.Text = "&File";
            // 
            // menuItemNew
            // 
            this.menuItemNew.Index = 0;
            this.menuItemNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.menuItemNew.Text = "&New";
            this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Index = 1;
            this.menuItemOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.menuItemOpen.Text = "&Open";
            this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // menuItemSave
            // 
            this.menuItemSave.Index = 2;
            this.menuItemSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.menuItemSave.Text = "&Save";
            this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
            // 
            // menuItemSep1
            // 
            this.menuItemSep1.Index = 3;
            this.menuItemSep1.Text = "-";
            // 
            // menuItemSetKey
            // 
            this.menuItemSetKey.Index = 4;
            this.menuItemSetKey.Text = "&Configuration";
            this.menuItemSetKey.Click += new System.EventHandler(this.menuItemSetKey_Click);
            // 
            // menuItemSep2
            // 
            this.menuItemSep2.Index = 5;
            this.menuItemSep2.Text = "-";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Index = 6;
            this.menuItemExit.Shortcut = System.Windows.Forms.Shortcut.AltF4;
            this.menuItemExit.Text = "&Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItemTools
            // 
            this.menuItemTools.Index = 1;
            this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemAdvancedSearch});
            this.menuItemTools.Text = "&Tools";
            // 
            // menuItemAdvancedSearch
            // 
            this.menuItemAdvancedSearch.Index = 0;
            this.menuItemAdvancedSearch.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.menuItemAdvancedSearch.Text = "&Advanced Search";
            this.menuItemAdvancedSearch.Click += new System.EventHandler(this.menuItemAdvancedSearch_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Index = 2;
            this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.menuItemAbout});
            this.menuItemHelp.Text = "&Help";
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Index = 0;
            this.menuItemAbout.Text = "&About";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearch.Location = new System.Drawing.Point(8, 32);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(618, 20);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.Text = "";
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Location = new System.Drawing.Point(634, 32);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(64, 24);
            this.btnSearch.TabIndex = 2;
            this.btnSearch.Text = "&Search";
            this.btnSearch.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // prgSearch
            // 
            this.prgSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.prgSearch.Location = new System.Drawing.Point(8, 8);
            this.prgSearch.Name = "prgSearch";
            this.prgSearch.Size = new System.Drawing.Size(664, 16);
            this.prgSearch.TabIndex = 4;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "wsa";
            this.openFileDialog.Filter = "Web Search Assistant Files|*.wsa|All Files|*.*";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "wsa";
            this.saveFileDialog.Filter = "Web Search Assistant Files|*.wsa|All Files|*.*";
            // 
            // lnkSuggest
            // 
            this.lnkSuggest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkSuggest.Location = new System.Drawing.Point(8, 64);
            this.lnkSuggest.Name = "lnkSuggest";
            this.lnkSuggest.Size = new System.Drawing.Size(496, 16);
            this.lnkSuggest.TabIndex = 5;
            this.lnkSuggest.Click += new System.EventHandler(this.lnkSuggest_Click);
            // 
            // grdResults
            // 
            this.grdResults.AllowSorting = false;
            this.grdResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.grdResults.BackgroundColor = System.Drawing.Color.LightGray;
            this.grdResults.CaptionVisible = false;
            this.grdResults.DataMember = "";
            this.grdResults.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdResults.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.grdResults.Location = new System.Drawing.Point(8, 56);
            this.grdResults.Name = "grdResults";
            this.grdResults.PreferredColumnWidth = 100;
            this.grdResults.PreferredRowHeight = 30;
            this.grdResults.ReadOnly = true;
            this.grdResults.RowHeaderWidth = 10;
            this.grdResults.Size = new System.Drawing.Size(664, 192);
            this.grdResults.TabIndex = 6;
            // 
            // tabControlTypes
            // 
            this.tabControlTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlTypes.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                          this.tabPageWeb,
                                                                                          this.tabPageDesktop});
            this.tabControlTypes.ImageList = this.googleIcons;
            this.tabControlTypes.Location = new System.Drawing.Point(8, 88);
            this.tabControlTypes.Name = "tabControlTypes";
            this.tabControlTypes.SelectedIndex = 0;
            this.tabControlTypes.Size = new System.Drawing.Size(688, 304);
            this.tabControlTypes.TabIndex = 7;
            // 
            // tabPageWeb
            // 
            this.tabPageWeb.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                     this.btnMoreWeb,
                                                                                     this.lblWebCount,
                                                                                     this.lblWebResults,
                                                                                     this.lblWebError,
                                                                                     this.grdResults,
                                                                                     this.prgSearch});
            this.tabPageWeb.ImageIndex = 1;
            this.tabPageWeb.Location = new System.Drawing.Point(4, 23);
            this.tabPageWeb.Name = "tabPageWeb";
            this.tabPageWeb.Size = new System.Drawing.Size(680, 277);
            this.tabPageWeb.TabIndex = 0;
            this.tabPageWeb.Text = "Web";
            // 
            // btnMoreWeb
            // 
            this.btnMoreWeb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoreWeb.Location = new System.Drawing.Point(624, 32);
            this.btnMoreWeb.Name = "btnMoreWeb";
            this.btnMoreWeb.Size = new System.Drawing.Size(40, 22);
            this.btnMoreWeb.TabIndex = 12;
            this.btnMoreWeb.Text = "&More";
            this.btnMoreWeb.Click += new System.EventHandler(this.btnMoreWeb_Click);
            // 
            // lblWebCount
            // 
            this.lblWebCount.Location = new System.Drawing.Point(200, 32);
            this.lblWebCount.Name = "lblWebCount";
            this.lblWebCount.Size = new System.Drawing.Size(136, 16);
            this.lblWebCount.TabIndex = 9;
            // 
            // lblWebResults
            // 
            this.lblWebResults.Location = new System.Drawing.Point(8, 32);
            this.lblWebResults.Name = "lblWebResults";
            this.lblWebResults.Size = new System.Drawing.Size(176, 16);
            this.lblWebResults.TabIndex = 8;
            this.lblWebResults.Text = "Results from Google Web Search:";
            // 
            // lblWebError
            // 
            this.lblWebError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.lblWebError.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWebError.ForeColor = System.Drawing.Color.Red;
            this.lblWebError.Location = new System.Drawing.Point(8, 256);
            this.lblWebError.Name = "lblWebError";
            this.lblWebError.Size = new System.Drawing.Size(664, 20);
            this.lblWebError.TabIndex = 7;
            // 
            // tabPageDesktop
            // 
            this.tabPageDesktop.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                         this.lblFilterCount,
                                                                                         this.btnMoreDesktop,
                                                                                         this.lblDesktopCount,
                                                                                         this.lblFilter,
                                                                                         this.lblTitle,
                                                                                         this.treeType,
                                                                                         this.lblDesktopError,
                                                                                         this.grdDesktopResults,
                                                                                         this.prgDesktopSearch});
            this.tabPageDesktop.ImageIndex = 0;
            this.tabPageDesktop.Location = new System.Drawing.Point(4, 23);
            this.tabPageDesktop.Name = "tabPageDesktop";
            this.tabPageDesktop.Size = new System.Drawing.Size(680, 277);
            this.tabPageDesktop.TabIndex = 1;
            this.tabPageDesktop.Text = "Desktop";
            // 
            // lblFilterCount
            // 
            this.lblFilterCount.Location = new System.Drawing.Point(424, 32);
            this.lblFilterCount.Name = "lblFilterCount";
            this.lblFilterCount.Size = new System.Drawing.Size(192, 16);
            this.lblFilterCount.TabIndex = 12;
            // 
            // btnMoreDesktop
            // 
            this.btnMoreDesktop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoreDesktop.Location = new System.Drawing.Point(632, 32);
            this.btnMoreDesktop.Name = "btnMoreDesktop";
            this.btnMoreDesktop.Size = new System.Drawing.Size(40, 22);
            this.btnMoreDesktop.TabIndex = 11;
            this.btnMoreDesktop.Text = "&More";
            this.btnMoreDesktop.Click += new System.EventHandler(this.btnMoreDesktop_Click);
            // 
            // lblDesktopCount
            // 
            this.lblDesktopCount.Location = new System.Drawing.Point(288, 32);
            this.lblDesktopCount.Name = "lblDesktopCount";
            this.lblDesktopCount.Size = new System.Drawing.Size(128, 16);
            this.lblDesktopCount.TabIndex = 10;
            // 
            // lblFilter
            // 
            this.lblFilter.Location = new System.Drawing.Point(8, 8);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(80, 16);
            this.lblFilter.TabIndex = 4;
            this.lblFilter.Text = "Filter Results:";
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(96, 32);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(200, 16);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Results from Google Desktop Search:";
            // 
            // treeType
            // 
            this.treeType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left)));
            this.treeType.HideSelection = false;
            this.treeType.ImageIndex = -1;
            this.treeType.Location = new System.Drawing.Point(8, 32);
            this.treeType.Name = "treeType";
            this.treeType.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
                                                                                 new System.Windows.Forms.TreeNode("All", new System.Windows.Forms.TreeNode[] {
                                                                                                                                                                  new System.Windows.Forms.TreeNode("Chat"),
                                                                                                                                                                  new System.Windows.Forms.TreeNode("Email"),
                                                                                                                                                                  new System.Windows.Forms.TreeNode("File"),
                                                                                                                                                                  new System.Windows.Forms.TreeNode("Web")})});
            this.treeType.SelectedImageIndex = -1;
            this.treeType.Size = new System.Drawing.Size(80, 232);
            this.treeType.TabIndex = 2;
            this.treeType.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeType_AfterSelect);
            // 
            // lblDesktopError
            // 
            this.lblDesktopError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.lblDesktopError.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDesktopError.ForeColor = System.Drawing.Color.Red;
            this.lblDesktopError.Location = new System.Drawing.Point(104, 247);
            this.lblDesktopError.Name = "lblDesktopError";
            this.lblDesktopError.Size = new System.Drawing.Size(568, 20);
            this.lblDesktopError.TabIndex = 1;
            // 
            // grdDesktopResults
            // 
            this.grdDesktopResults.AllowSorting = false;
            this.grdDesktopResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.grdDesktopResults.BackgroundColor = System.Drawing.Color.LightGray;
            this.grdDesktopResults.CaptionVisible = false;
            this.grdDesktopResults.DataMember = "";
            this.grdDesktopResults.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdDesktopResults.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.grdDesktopResults.Location = new System.Drawing.Point(96, 56);
            this.grdDesktopResults.Name = "grdDesktopResults";
            this.grdDesktopResults.PreferredColumnWidth = 100;
            this.grdDesktopResults.PreferredRowHeight = 30;
            this.grdDesktopResults.ReadOnly = true;
            this.grdDesktopResults.RowHeaderWidth = 10;
            this.grdDesktopResults.Size = new System.Drawing.Size(576, 184);
            this.grdDesktopResults.TabIndex = 0;
            // 
            // prgDesktopSearch
            // 
            this.prgDesktopSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.prgDesktopSearch.Location = new System.Drawing.Point(96, 8);
            this.prgDesktopSearch.Name = "prgDesktopSearch";
            this.prgDesktopSearch.Size = new System.Drawing.Size(576, 16);
            this.prgDesktopSearch.TabIndex = 0;
            // 
            // googleIcons
            // 
            this.googleIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.googleIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("googleIcons.ImageStream")));
            this.googleIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tbMain
            // 
            this.tbMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                      this.toolBarButtonNew,
                                                                                      this.toolBarButtonOpen,
                                                                                      this.toolBarButtonSave,
                                                                                      this.toolBarButtonSep1,
                                                                                      this.toolBarButtonSearch,
                                                                                      this.toolBarButtonSep2,
                                                                                      this.toolBarButtonAbout});
            this.tbMain.ButtonSize = new System.Drawing.Size(20, 20);
            this.tbMain.DropDownArrows = true;
            this.tbMain.ImageList = this.menuImages;
            this.tbMain.Location = new System.Drawing.Point(0, 0);
            this.tbMain.Name = "tbMain";
            this.tbMain.ShowToolTips = true;
            this.tbMain.Size = new System.Drawing.Size(704, 28);
            this.tbMain.TabIndex = 8;
            this.tbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);
            // 
            // toolBarButtonNew
            // 
            this.toolBarButtonNew.ImageIndex = 0;
            // 
            // toolBarButtonOpen
            // 
            this.toolBarButtonOpen.ImageIndex = 1;
            // 
            // toolBarButtonSave
            // 
            this.toolBarButtonSave.ImageIndex = 2;
            // 
            // toolBarButtonSep1
            // 
            this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonSearch
            // 
            this.toolBarButtonSearch.ImageIndex = 3;
            // 
            // toolBarButtonSep2
            // 
            this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonAbout
            // 
            this.toolBarButtonAbout.ImageIndex = 4;
            // 
            // menuImages
            // 
            this.menuImages.ImageSize = new System.Drawing.Size(16, 16);
            this.menuImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("menuImages.ImageStream")));
            this.menuImages.TransparentColor = System.Drawing.Color.Silver;
            // 
            // lblGoogleSearch
            // 
            this.lblGoogleSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGoogleSearch.Location = new System.Drawing.Point(552, 64);
            this.lblGoogleSearch.Name = "lblGoogleSearch";
            this.lblGoogleSearch.Size = new System.Drawing.Size(144, 16);
            this.lblGoogleSearch.TabIndex = 9;
            this.lblGoogleSearch.TabStop = true;
            this.lblGoogleSearch.Text = "Search the web via Google";
            this.lblGoogleSearch.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblGoogleSearch_LinkClicked);
            // 
            // SearchForm
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(704, 401);
            this.Controls.Add(this.lblGoogleSearch);
            this.Controls.Add(this.tbMain);
            this.Controls.Add(this.lnkSuggest);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.tabControlTypes);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.Name = "SearchForm";
            this.Text = "Web Search Assistant";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Resize += new System.EventHandler(this.SearchForm_Resize);
            this.Load += new System.EventHandler(this.SearchForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdResults)).EndInit();
            this.tabControlTypes.ResumeLayout(false);
            this.tabPageWeb.ResumeLayout(false);
            this.tabPageDesktop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdDesktopResults)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion

		#region Entry point

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        static void Main(string[] args)
        {

            // Any exception thrown out of setup or out of Application.Run is shown in a message
            // box, and then the program ends.
            try
            {
                WebSearchAssistant.Searcher.RegisterFileTypes();

                ApplicationConfig cfg =new ApplicationConfig();
                cfg.Load();

                // When IsReady is false the program stops before any window is created.
                if(!cfg.IsReady)
                {
                    System.Windows.Forms.MessageBox.Show("None of the services are installed, terminating application");
                    return;
                }
                
                SearchForm frmMain = new SearchForm(cfg,args);
                System.Windows.Forms.Application.Run(frmMain);
    
            }
            catch(Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }
		#endregion

		#region Events

        public void ResetResults()
        {
        }

        /// <summary>
        /// Starts a fresh search: it clears the messages, the tables and the per-type counts, then
        /// asks the Searcher for both searches from offset 0. An empty box does nothing.
        /// </summary>
        private void searchButton_Click(object sender, System.EventArgs e)
        {
            if (txtSearch.Text.Length == 0)
                return;

            lblFilterCount.Text="";
            lblDesktopError.Text = "";
            lblWebError.Text = "";
            lnkSuggest.Text = "";
            ResetGrid();
            FileRowNum=WebRowNum=EmailRowNum=ChatRowNum =0;
            
            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            Config.Query=txtSearch.Text;
            Config.RefreshQuery();
            // The desktop call's result isn't checked. Only a true result from DoSearch enables
            // the controls here; otherwise they wait for the progress events, which call
            // EnableControls.
            searchObj.DoDesktopSearch(Config,0);
            if(searchObj.DoSearch(Config,0))
                EnableControls();
                
            Cursor = saveCursor;
        }

        
        private void searchDataGrid_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
        {

        }
        /// <summary>
        /// Called for each web progress report. It updates the bar, queues the row copy and
        /// re-reads Finished, so the controls unlock on the report that finishes the search.
        /// </summary>
        public void searchObj_Progress(object sender, SearcherEventArgs e)
        {
                // The searcher reports from its callbacks' threads: the window is updated on its own.
                if(InvokeRequired)
                {
                    Invoke(new SearcherEventHandler(searchObj_Progress),new object[]{sender,e});
                    return;
                }
                // e.Progress goes straight into the bar, so it must lie within the bar's default 0
                // to 100 range or the setter throws.
                prgSearch.Value = e.Progress;
                // Queued rather than called directly. Several queued calls do no harm, because
                // AddWebRows skips every result already in table 0.
                BeginInvoke(AddWebRowMethod);
                Refresh();
                EnableControls();
        }

        private void menuItemSetKey_Click(object sender, System.EventArgs e)
        {
            // Edits the shared ApplicationConfig that Searcher.ConfigObj also refers to.
            ConfigObject.Modify();
        }

        /// <summary>
        /// Resumes the layout suspended in the constructor now that the form has been scaled, then
        /// resets the window and expands the type tree so every filter node is visible.
        /// </summary>
        private void SearchForm_Load(object sender, System.EventArgs e)
        { 
            tabPageWeb.ResumeLayout();
            tabPageDesktop.ResumeLayout();
            Init(); 
            treeType.ExpandAll();
        }

        #endregion

        #region Menu Handlers

        /// <summary>
        /// Replaces the Searcher with an empty one and resets the window through Init, which also
        /// sets the box from the new Searcher's QueryString.
        /// </summary>
        private void menuItemNew_Click(object sender, System.EventArgs e)
        {
            searchObj = new Searcher();
            lblDesktopCount.Width = lblWebCount.Width;
            prgSearch.Value = 0;
            txtSearch.Text = "";
            Init();
        }

        private void menuItemOpen_Click(object sender, System.EventArgs e)
        {

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Resets to an empty Searcher first, so a failed load leaves a blank window rather
                // than the previous search.
                menuItemNew_Click(null, null);
                FileStream fileop=new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read);
                BinaryFormatter formater=new BinaryFormatter();
                formater.Binder=new SearchFileBinder();
                try
                {
                    searchObj=(Searcher)formater.Deserialize(fileop);
                }
                catch(Exception findErr)
                {
                    System.Windows.Forms.MessageBox.Show("File Load Failed");
                    Debugger.Log(0,"",findErr.Message);
                }
                
                fileop.Close();
                // Runs Init again for the loaded Searcher, which hooks its events and copies its
                // stored results into the emptied tables.
                Init();
            }
        }

        /// <summary>
        /// Proposes a file name made of the query terms joined by spaces, with characters not
        /// allowed in Windows file names turned into spaces, then serializes the whole Searcher.
        /// For example, the terms "c#" and "a/b" give "c# a b.wsa".
        /// </summary>
        private void menuItemSave_Click(object sender, System.EventArgs e)
        {
            Config.Query=txtSearch.Text;

            string FileName="";
            saveFileDialog.FileName ="";
            // With no terms the proposed name is just the extension.
            for(int i=0;i<Config.Terms.Count;i++)
            {
                FileName+=((SearchTerm)Config.Terms[i]).Term;
                if(i!=Config.Terms.Count-1)
                    FileName+=" ";
            }
            FileName+=".wsa";
            FileName=FileName.Replace('\\',' ');
            FileName=FileName.Replace('/',' ');
            FileName=FileName.Replace('*',' ');
            FileName=FileName.Replace('?',' ');
            FileName=FileName.Replace(':',' ');
            FileName=FileName.Replace('<',' ');
            FileName=FileName.Replace('>',' ');
            FileName=FileName.Replace('|',' ');
            FileName=FileName.Replace('"',' ');
            saveFileDialog.FileName=FileName;

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {

                FileStream fileop=new FileStream(saveFileDialog.FileName,FileMode.Create);
                BinaryFormatter formater=new BinaryFormatter();
                formater.Serialize(fileop, searchObj);
                fileop.Close();
            }
        }
        #endregion

        #region Suggest Handler

        /// <summary>
        /// The link has text only after SuggestQuery has set it; a click runs a fresh search with
        /// the Searcher's corrected query.
        /// </summary>
        private void lnkSuggest_Click(object sender, System.EventArgs e)
        {   
            // searchButton_Click blanks the link, so a second click before a new suggestion
            // arrives does nothing.
            if(lnkSuggest.Text.Length==0)
                return;
            txtSearch.Text = searchObj.CorrectQueryString;
            searchButton_Click(null,null);
        }
        

        #endregion

        #region Advanced Search Handler

        private void menuItemAdvancedSearch_Click(object sender, System.EventArgs e)
        {
            AdvancedSearch mySearch =new AdvancedSearch();
            // The dialog edits a copy, so that Cancel leaves the languages and restricts alone.
            mySearch.Config.Query=txtSearch.Text;
            mySearch.Config.Language=Config.Language;
            mySearch.Config.Restrict=Config.Restrict;
            if(mySearch.ShowDialog()==DialogResult.OK)
            {
                // On OK the dialog's config replaces Config outright, and the new search starts
                // from the query text the dialog returns.
                Config=mySearch.Config;
                Config.RefreshQuery();
                txtSearch.Text=Config.Query;
                searchButton_Click(null,null);                
            }
        }
        #endregion

		#region Grid Handlers

		private void LinkLabel_Click(object sender, System.EventArgs e)
		{
            Cursor saveCursor=Cursor;
            try
            {
            string strURL=((LinkLabel)sender).Text;
            // With no newline there is no URL, and nothing opens.
            int pos=strURL.IndexOf("\n");
            if(pos<0)
                return;
            
            strURL=strURL.Substring(pos+"\n".Length);
            if(strURL.Length>0)
            {
                if(strURL.IndexOf("http://")==0)
                {
                    Cursor=Cursors.WaitCursor;
                    Process ChildProc=new Process();
                    ChildProc.StartInfo.FileName=getDefaultBrowser();
                    // The URL is passed as one quoted argument, and any quote inside it is written
                    // as %22 so it can't end the argument early.
                    ChildProc.StartInfo.Arguments="\""+strURL.Replace("\"","%22")+"\"";
                    ChildProc.Start();
                }
                else
                    Process.Start(strURL);
                Cursor=saveCursor;
            }

            }
            catch(Exception URLerror)
            {
                // Errors from the registry lookup or the launch are shown, and the saved cursor is
                // put back.
                System.Windows.Forms.MessageBox.Show(URLerror.Message);
                Debugger.Log(0,"",URLerror.Message);
                Cursor=saveCursor;
            }
        }

        /// <summary>
        /// Gives the last column of each grid the width left after the other columns, the row
        /// header and 21 pixels. For the web grid at 664 wide, with a 200 URL column and a 10 row
        /// header, the snippet column gets 433. It indexes TableStyles[0], which exists only after
        /// SetupWebGrid and SetupDesktopGrid have run.
        /// </summary>
        private void SearchForm_Resize(object sender, System.EventArgs e)
        {
            // Mono's grid needs 21 beside the columns for its border and scroll bar: with less, a click
            // in the last column scrolls the grid sideways, or throws.
            grdResults.TableStyles[0].GridColumnStyles[1].Width=grdResults.Width - 
                grdResults.TableStyles[0].GridColumnStyles[0].Width - 
                grdResults.TableStyles[0].RowHeaderWidth - 21;

            // Desktop case: grid width minus the 200 URL column, the 50 Type column, the row
            // header and 21.
            grdDesktopResults.TableStyles[0].GridColumnStyles[2].Width=grdDesktopResults.Width -
                grdDesktopResults.TableStyles[0].GridColumnStyles[0].Width - 
                grdDesktopResults.TableStyles[0].GridColumnStyles[1].Width -
                grdDesktopResults.TableStyles[0].RowHeaderWidth - 21;
        }

		private void URL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string strURL;
			strURL= ((LinkLabel)sender).Text;
			if(strURL.Length>0)
				Process.Start(strURL, "open");
		}
		#endregion

        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void menuItemAbout_Click(object sender, System.EventArgs e)
        {
            AboutForm AboutDlg =new AboutForm();
            AboutDlg.ShowDialog();
        }

        /// <summary>
        /// Does for the desktop bar and table 1 what searchObj_Progress does for the web.
        /// </summary>
        private void searchObj_DesktopProgress(object sender, WebSearchAssistant.SearcherEventArgs e)
        {
            if(InvokeRequired)
            {
                Invoke(new SearcherEventHandler(searchObj_DesktopProgress),new object[]{sender,e});
                return;
            }
            prgDesktopSearch.Value = e.Progress;
            BeginInvoke(AddDesktopRowMethod);
            Refresh();
            EnableControls();
        }

        /// <summary>
        /// Moves onto the window's thread the same way as the progress handlers; any message whose
        /// Type isn't Web goes to the desktop label.
        /// </summary>
        private void searchObj_Error(object sender, SearcherMessageArgs e)
        {
            if(InvokeRequired)
            {
                Invoke(new SearcherMessageHandler(searchObj_Error),new object[]{sender,e});
                return;
            }
            if(e.Type==SearchType.Web)
                lblWebError.Text=e.Error;
            else
                lblDesktopError.Text=e.Error;
        }
        /// <summary>
        /// Binds the desktop grid to its table in Results and replaces its table style with three
        /// columns: a link column for title and URL, a 50-wide Type column and a multiline snippet
        /// column.
        /// </summary>
        private void SetupDesktopGrid()
        {
            grdDesktopResults.DataSource =Results;
            // This member name must be spelled the same here, in the BindingContext key, in
            // MappingName below and in treeType_AfterSelect, or the style and the binding won't
            // match.
            grdDesktopResults.DataMember = "DektopSearchResults";
            // Mono's read-only DataGrid throws on entering an empty list that allows new rows.
            ((DataView)((CurrencyManager)BindingContext[Results,"DektopSearchResults"]).List).AllowNew=false;
            DataGridTableStyle ts1 = new DataGridTableStyle();
            ts1.MappingName = "DektopSearchResults";
            
            ts1.PreferredRowHeight = 40;
            ts1.RowHeaderWidth=10;
            
            #region URL Column

            LinkLabelColumnStyle URLCol = new LinkLabelColumnStyle();
            URLCol.MappingName = "URL";
            URLCol.HeaderText = "URL";
            URLCol.Width = 200;
            URLCol.TextBox.Width = URLCol.Width;
            URLCol.ReadOnly = false;
            // Every click on the column's link label goes to LinkLabel_Click, which opens the URL
            // the label shows.
            URLCol.LinkLabel.Click += new EventHandler(LinkLabel_Click);
            ts1.GridColumnStyles.Add(URLCol);   

            #endregion

            #region Type Column

            DataGridTextBoxColumn TypeCol = new DataGridTextBoxColumn();
            TypeCol.MappingName = "Type";
            TypeCol.HeaderText = "Type";
            TypeCol.ReadOnly =true;
            TypeCol.TextBox.BackColor=Color.White;
            TypeCol.Width = 50;
            TypeCol.TextBox.Width = TypeCol.Width;
            TypeCol.TextBox.WordWrap=true;
            ts1.GridColumnStyles.Add(TypeCol);

            #endregion

            #region Snippet

            DataGridTextBoxColumn SnippetCol = new DataGridTextBoxColumn();
            SnippetCol.MappingName = "Snippet";
            SnippetCol.HeaderText = "Snippet";
            SnippetCol.ReadOnly =true;
            SnippetCol.TextBox.BackColor=Color.White;
            // This starting width is replaced by SearchForm_Resize, which works it out from the
            // actual column widths.
            SnippetCol.Width = grdDesktopResults.Width-300;
            SnippetCol.TextBox.Width = SnippetCol.Width;
            SnippetCol.TextBox.WordWrap=true;
            SnippetCol.TextBox.Multiline=true;
            ts1.GridColumnStyles.Add(SnippetCol);

            #endregion

            // Clearing first leaves exactly one style, so index 0, which SearchForm_Resize and
            // ResetGrid use, is always this one.
            grdDesktopResults.TableStyles.Clear();
            grdDesktopResults.TableStyles.Add(ts1);
        }
        /// <summary>
        /// Same as SetupDesktopGrid for table 0, with only the link and snippet columns, the
        /// snippet starting at the grid width less the URL column.
        /// </summary>
        private void SetupWebGrid()
        {
            grdResults.DataSource =Results;
            grdResults.DataMember = "SearchResults";
            ((DataView)((CurrencyManager)BindingContext[Results,"SearchResults"]).List).AllowNew=false;
            DataGridTableStyle ts1 = new DataGridTableStyle();
            ts1.MappingName = "SearchResults";
            
            ts1.PreferredRowHeight = 40;
            ts1.RowHeaderWidth=10;

            #region URL Column

            LinkLabelColumnStyle URLCol = new LinkLabelColumnStyle();
            URLCol.MappingName = "URL";
            URLCol.HeaderText = "URL";
            URLCol.Width = 200;
            URLCol.TextBox.Width = URLCol.Width;
            URLCol.ReadOnly = false;
            URLCol.LinkLabel.Click += new EventHandler(LinkLabel_Click);
            ts1.GridColumnStyles.Add(URLCol);   

            #endregion

            #region Snippet

            DataGridTextBoxColumn SnippetCol = new DataGridTextBoxColumn();
            SnippetCol.MappingName = "Snippet";
            SnippetCol.HeaderText = "Snippet";
            SnippetCol.ReadOnly =true;
            SnippetCol.TextBox.BackColor=Color.White;
            SnippetCol.Width = grdResults.Width-URLCol.Width;
            SnippetCol.TextBox.Width = SnippetCol.Width;
            SnippetCol.TextBox.WordWrap=true;
            SnippetCol.TextBox.Multiline=true;
            ts1.GridColumnStyles.Add(SnippetCol);

            #endregion

            grdResults.TableStyles.Clear();
            grdResults.TableStyles.Add(ts1);
        }

        /// <summary>
        /// The root node shows the whole desktop table again. Any child node filters table 1 with a
        /// new DataView on its Type column built from the node's text; for example, "Email" gives
        /// Type='Email'.
        /// </summary>
        private void treeType_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if(treeType.SelectedNode==treeType.Nodes[0])
            {
                lblFilterCount.Text="";
                grdDesktopResults.SetDataBinding(Results,"DektopSearchResults");
                return;
            }

            string expr="Type='"+treeType.SelectedNode.Text+"'";
            // Like the bound table, the view must not allow new rows, for the reason given in
            // SetupDesktopGrid.
            DataView myDataView = new DataView(Results.Tables[1],expr,"",DataViewRowState.CurrentRows);
            myDataView.AllowNew=false;
            grdDesktopResults.SetDataBinding(myDataView,"");

            // The count comes from the counters that AddDesktopRows keeps, not from the view.
            if(treeType.SelectedNode.Text=="Web")
                lblFilterCount.Text=WebRowNum.ToString()+" Web Results Displayed";
            else if(treeType.SelectedNode.Text=="Chat")
                lblFilterCount.Text=ChatRowNum.ToString()+" Chat Results Displayed";
            else if(treeType.SelectedNode.Text=="File")
                lblFilterCount.Text=FileRowNum.ToString()+" File Results Displayed";
            else if(treeType.SelectedNode.Text=="Email")
                lblFilterCount.Text=EmailRowNum.ToString()+" Email Results Displayed";
        }

        /// <summary>
        /// Resets the counters and tables, rebuilds both grids' bindings and styles, then hooks the
        /// current Searcher's four events and copies whatever results it already holds, which is
        /// how a loaded file's results appear. The More buttons start disabled until EnableControls
        /// runs.
        /// </summary>
        public void Init()
        {
            lblFilterCount.Text="";
            WebRowNum=0;
            EmailRowNum=0;
            ChatRowNum=0;
            FileRowNum=0;
            ResetGrid();
            SetupDesktopGrid();
            SetupWebGrid();

            searchObj.Progress += new SearcherEventHandler(searchObj_Progress);
            searchObj.DesktopProgress += new SearcherEventHandler(searchObj_DesktopProgress);
            searchObj.Error +=new SearcherMessageHandler(searchObj_Error);
            searchObj.CorrectedQuery +=new SearcherMessageHandler(searchObj_CorrectedQuery);
            AddWebRows();
            AddDesktopRows();
            txtSearch.Text = searchObj.QueryString;
            lblDesktopError.Text="";
            lblWebError.Text="";
            prgDesktopSearch.Value=0;
            prgSearch.Value=0;
            btnMoreDesktop.Enabled=false;
            btnMoreWeb.Enabled=false;
        }

        /// <summary>
        /// Ties every control that can start or replace a search to searchObj.Finished, so none of
        /// them is usable while a search runs. The More buttons also need at least one result of
        /// their own kind.
        /// </summary>
        public void EnableControls()
        {
            btnSearch.Enabled  = searchObj.Finished;
            btnMoreDesktop.Enabled = searchObj.Finished && searchObj.DesktopSearchResults.Count>0;
            btnMoreWeb.Enabled = searchObj.Finished && searchObj.SearchResults.Count>0;
            txtSearch.ReadOnly = !searchObj.Finished;
            lnkSuggest.Enabled = searchObj.Finished;
            lnkSuggest.Visible = searchObj.Finished;
            menuItemAdvancedSearch.Enabled = searchObj.Finished;
            menuItemNew.Enabled = searchObj.Finished;
            menuItemOpen.Enabled = searchObj.Finished;
            menuItemSave.Enabled = searchObj.Finished;
            menuItemSetKey.Enabled = searchObj.Finished;
            toolBarButtonSearch.Enabled= searchObj.Finished;
            toolBarButtonNew.Enabled=  searchObj.Finished;
            toolBarButtonOpen.Enabled= searchObj.Finished;
            toolBarButtonSave.Enabled= searchObj.Finished;
        }
        /// <summary>
        /// Copies into table 1 only the desktop results beyond the rows it already holds, so
        /// repeated calls add each result once; with 10 rows and 25 results, results 10 to 24 are
        /// added. Each row holds title and URL joined by a newline, the snippet, and a type name
        /// used by the tree filter.
        /// </summary>
        public void AddDesktopRows()
        {
            int RowCount=Results.Tables[1].Rows.Count;
            // Mono's DataGrid throws on the first row added to the list it shows, then takes no click
            // on another row, and keeps its scroll position when the rows are cleared: rows added to
            // an empty list go in while it is unbound.
            object source=grdDesktopResults.DataSource;
            string member=grdDesktopResults.DataMember;
            if(RowCount==0)
                grdDesktopResults.SetDataBinding(null,"");
            // One cells array is reused for every row; Rows.Add copies its values into the new
            // row.
            string[] cells=new string[ColumnsNum+1];
            for(int i=RowCount;i<searchObj.DesktopSearchResults.Count;i++)
            {
                SearchResult SearchResultObj=(SearchResult)searchObj.DesktopSearchResults[i];
                if(SearchResultObj.Title.Length>0)
                    cells[0]=SearchResultObj.Title+"\n"+SearchResultObj.URL;
                else
                    cells[0]="\n"+SearchResultObj.URL;

                cells[1]= SearchResultObj.Snippet;
                // The type text has to equal a tree node's text for treeType_AfterSelect to filter
                // on it.
                switch(SearchResultObj.Type)
                {
                    case SearchResultType.Web:
                        cells[2]= "";
                        WebRowNum++;
                        break;
                    case SearchResultType.WebCache:
                        cells[2]= "Web";
                        WebRowNum++;
                        break;
                    case SearchResultType.File:
                        cells[2]="File";
                        FileRowNum++;
                        break;
                    case SearchResultType.Email:
                        cells[2]="Email";
                        EmailRowNum++;
                        break;
                    case SearchResultType.Chat:
                        cells[2]="Chat";
                        ChatRowNum++;
                        break;
                }

                Results.Tables[1].Rows.Add(cells);
                
            }
            // Restores the binding saved above, whether it was the whole table or a filter view.
            if(RowCount==0)
                grdDesktopResults.SetDataBinding(source,member);
            SearchForm_Resize(null,null);
			RowCount=Results.Tables[1].Rows.Count;
            // The tab title shows the bar's current value as a percentage.
            tabPageDesktop.Text="Desktop ("+prgDesktopSearch.Value.ToString()+"%)";

            // With no rows the count label keeps its text, which ResetGrid has blanked.
            if(RowCount>0)
                lblDesktopCount.Text= RowCount.ToString()+" results returned";
           grdDesktopResults.Invalidate();
        }

        /// <summary>
        /// Same incremental copy as AddDesktopRows, for the web results into table 0, with two
        /// cells per row and no type counting.
        /// </summary>
        public void AddWebRows()
        {
            int RowCount=Results.Tables[0].Rows.Count;
            // As in AddDesktopRows.
            if(RowCount==0)
                grdResults.SetDataBinding(null,"");
            string[] cells=new string[ColumnsNum];
            for(int i=RowCount;i<searchObj.SearchResults.Count;i++)
            {
               SearchResult SearchResultObj=(SearchResult)searchObj.SearchResults[i];
                if(SearchResultObj.Title.Length>0)
                    cells[0]=SearchResultObj.Title+"\n"+SearchResultObj.URL;
                else
                    cells[0]="\n"+SearchResultObj.URL;

                cells[1]= SearchResultObj.Snippet;
                Results.Tables[0].Rows.Add(cells);
                
            }
            // Rebinds to the table itself, because the web grid has no filter view.
            if(RowCount==0)
                grdResults.SetDataBinding(Results,"SearchResults");
            SearchForm_Resize(null,null);
            RowCount=Results.Tables[0].Rows.Count;
            if(RowCount>0)
                lblWebCount.Text= RowCount.ToString()+" results returned";
            tabPageWeb.Text="Web ("+prgSearch.Value.ToString()+"%)";
            grdResults.Invalidate();
        }

        /// <summary>
        /// Only queues SuggestQuery. BeginInvoke runs it on the window's thread from whichever
        /// thread raises the event.
        /// </summary>
        private void searchObj_CorrectedQuery(object sender, WebSearchAssistant.SearcherMessageArgs e)
        {
            BeginInvoke(SuggestQueryMethod);
        }

        /// <summary>
        /// Empties both tables and both count labels. The column controls are hidden only once the
        /// styles exist, because the first call comes from Init before SetupDesktopGrid and
        /// SetupWebGrid have run.
        /// </summary>
        private void ResetGrid()
        {
            if(Results.Tables[0].Rows.Count>0)
                Results.Tables[0].Rows.Clear();
            if(Results.Tables[1].Rows.Count>0)
                Results.Tables[1].Rows.Clear();
            lblWebCount.Text=lblDesktopCount.Text="";
            if(grdResults.TableStyles.Count>0)
            {
                ((DataGridTextBoxColumn)grdResults.TableStyles[0].GridColumnStyles[1]).TextBox.Visible=false;
                ((DataGridTextBoxColumn)grdDesktopResults.TableStyles[0].GridColumnStyles[1]).TextBox.Visible=false;
                // Mono's grid leaves the link it last showed over the cleared rows.
                ((LinkLabelColumnStyle)grdResults.TableStyles[0].GridColumnStyles[0]).LinkLabel.Visible=false;
                ((LinkLabelColumnStyle)grdDesktopResults.TableStyles[0].GridColumnStyles[0]).LinkLabel.Visible=false;
            }
        }

        /// <summary>
        /// Reads the default command of the HTTP class under HKEY_CLASSES_ROOT, removes every
        /// quote, and if the text doesn't end in exe cuts it after the last ".exe". For example, a
        /// command of the form "C:\B\b.exe" -1 "%1" becomes C:\B\b.exe -1 %1 and then C:\B\b.exe. A
        /// missing key or value throws to the caller; the finally block only closes the key.
        /// </summary>
        private string getDefaultBrowser()
        {
            string browser = string.Empty;
            RegistryKey key = null;
            try
            {
                key = Registry.ClassesRoot.OpenSubKey("HTTP\\shell\\open\\command", false);
                //trim off quotes
                browser = key.GetValue(null).ToString().Replace("\"", "");
				if(!browser.ToLower().EndsWith("exe"))
					browser = browser.Substring(0, browser.ToLower().LastIndexOf(".exe")+4);
            }
            finally
            {
                if (key != null) key.Close();
            }
            return browser;
        }

        /// <summary>
        /// Setting this text is what allows lnkSuggest_Click to act.
        /// </summary>
        private void SuggestQuery()
        {
            lnkSuggest.Text="Do You Mean "+searchObj.CorrectQueryString+"?";
        }

        /// <summary>
        /// Fetches the next page of desktop results by passing the number already held as the start
        /// offset; with 10 held, it asks from 10. The tables aren't cleared, so AddDesktopRows
        /// appends the new results.
        /// </summary>
        private void btnMoreDesktop_Click(object sender, System.EventArgs e)
        {
            lblFilterCount.Text="";
            if (txtSearch.Text.Length == 0)
                return;

            lblDesktopError.Text = "";
            
            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            
            Config.Query=txtSearch.Text;
            Config.RefreshQuery();
            if(searchObj.DoDesktopSearch(Config,searchObj.DesktopSearchResults.Count))
                EnableControls();
                
            Cursor = saveCursor;
        }

        /// <summary>
        /// Routes each toolbar button to the matching menu handler; the Search button opens
        /// Advanced Search rather than searching at once.
        /// </summary>
        private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if(e.Button==toolBarButtonNew)
            {
                menuItemNew_Click(sender,null);
            }
            else if(e.Button==toolBarButtonOpen)
            {
                menuItemOpen_Click(sender,null);
            }
            else if(e.Button==toolBarButtonSave)
            {
                menuItemSave_Click(sender,null);
            }
            if(e.Button==toolBarButtonSearch)
            {
                menuItemAdvancedSearch_Click(sender,null);
            }
            if(e.Button==toolBarButtonAbout)
            {
                menuItemAbout_Click(sender,null);
            }
        }

        /// <summary>
        /// Same as btnMoreDesktop_Click for the web results, using SearchResults.Count as the
        /// offset.
        /// </summary>
        private void btnMoreWeb_Click(object sender, System.EventArgs e)
        {
            if (txtSearch.Text.Length == 0)
                return;

            lblWebError.Text = "";
            
            Cursor saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            
            Config.Query=txtSearch.Text;
            Config.RefreshQuery();
            if(searchObj.DoSearch(Config,searchObj.SearchResults.Count))
                EnableControls();
                
            Cursor = saveCursor;
        }

        /// <summary>
        /// Any edit to the query disables both More buttons, so a page can't be fetched for a query
        /// other than the one the results came from; the next completed search enables them again
        /// through EnableControls.
        /// </summary>
        private void txtSearch_TextChanged(object sender, System.EventArgs e)
        {
            btnMoreDesktop.Enabled=false;
            btnMoreWeb.Enabled=false;
        }

        /// <summary>
        /// Opens the query in the browser as a Google search address. A few reserved characters are
        /// percent-encoded and spaces become plus signs, so "a+b c" gives q=a%2Bb+c. An empty query
        /// opens the home page instead.
        /// </summary>
        private void lblGoogleSearch_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Config.Query=txtSearch.Text;
            Config.RefreshQuery();
            string strURL;
            if(Config.Query.Length==0)
                strURL="http://www.google.com";
            else
            {
                strURL="http://www.google.com/search?q=";
                string strEncode=Config.Query;
                // The percent sign is encoded first, so the % signs added by the later
                // replacements aren't encoded a second time.
                strEncode=strEncode.Replace("%","%"+((int)'%').ToString("X"));
                strEncode=strEncode.Replace("\\","%"+((int)'\\').ToString("X"));
                strEncode=strEncode.Replace("/","%"+((int)'/').ToString("X"));
                strEncode=strEncode.Replace(":","%"+((int)':').ToString("X"));
                strEncode=strEncode.Replace("+","%"+((int)'+').ToString("X"));
                strEncode=strEncode.Replace("&","%"+((int)'&').ToString("X"));
                strEncode=strEncode.Replace("#","%"+((int)'#').ToString("X"));
                strEncode=strEncode.Replace("?","%"+((int)'?').ToString("X"));
                // Spaces are replaced last, after "+" has been encoded, so the plus signs added
                // here are the only ones that stand for spaces.
                strEncode=strEncode.Replace(' ','+');
                strURL+=strEncode;
                // Language and restrict come from the Advanced Search config and are appended
                // without encoding.
                strEncode=Config.Language;
                if(strEncode.Length>0)
                    strURL+="&lr="+strEncode;
                strEncode=Config.Restrict;
                if(strEncode.Length>0)
                    strURL+="&restrict="+strEncode;
                
            }
            // Launched the same way as in LinkLabel_Click, with the whole address passed as one
            // quoted argument.
            Process ChildProc=new Process();
            ChildProc.StartInfo.FileName=getDefaultBrowser();
            ChildProc.StartInfo.Arguments="\""+strURL.Replace("\"","%22")+"\"";
            ChildProc.Start();
        }
        
	}
}
