namespace SolbeNia;

partial class Form1
{
    private IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.Browse_Load = new Button();
        this.label1 = new Label();
        this.treeView1 = new TreeView();
        this.outlookBar1 = new OutlookStyleControls.OutlookBar();
        this.clsMessageHeaderListView_Header = new BrightIdeasSoftware.ObjectListView();
        this.Panel_Loading = new Panel();
        this.Label_Loading = new LoadingControls.LoadingCircle();
        this.label_loadingFile = new Label();
        this.Panel_Cancel = new Panel();
        this.Button_Cancel = new Button();
        this.SuspendLayout();
        //
        // Browse_Load
        //
        this.Browse_Load.Location = new Point(12, 12);
        this.Browse_Load.Name = "Browse_Load";
        this.Browse_Load.Size = new Size(110, 28);
        this.Browse_Load.Text = "Browse/Load";
        this.Browse_Load.Click += new EventHandler(this.Browse_Load_Click);
        //
        // label1
        //
        this.label1.Location = new Point(132, 18);
        this.label1.Name = "label1";
        this.label1.Size = new Size(150, 20);
        this.label1.Text = Constants.g_conv_type_MAIL;
        //
        // treeView1
        //
        this.treeView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        this.treeView1.CheckBoxes = true;
        this.treeView1.HideSelection = false;
        this.treeView1.Location = new Point(12, 48);
        this.treeView1.Name = "treeView1";
        this.treeView1.Size = new Size(270, 330);
        this.treeView1.AfterCheck += new TreeViewEventHandler(this.treeView1_AfterCheck);
        this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
        //
        // outlookBar1: the buttons in the order of outlookBar1_ButtonClick's cases
        //
        this.outlookBar1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.outlookBar1.Location = new Point(12, 384);
        this.outlookBar1.Name = "outlookBar1";
        this.outlookBar1.Size = new Size(270, 180);
        foreach (var text in new[] { "Mail", "Contacts", "Tasks", "Appointments", "Journal", "Notes" })
        {
            this.outlookBar1.Buttons.Add(new Button { Text = text, Height = 30 });
        }
        this.outlookBar1.ButtonClick += new EventHandler<OutlookStyleControls.OutlookBar.ButtonClickEventArgs>(this.outlookBar1_ButtonClick);
        //
        // clsMessageHeaderListView_Header
        //
        this.clsMessageHeaderListView_Header.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.clsMessageHeaderListView_Header.Location = new Point(292, 48);
        this.clsMessageHeaderListView_Header.Name = "clsMessageHeaderListView_Header";
        this.clsMessageHeaderListView_Header.Size = new Size(656, 516);
        this.clsMessageHeaderListView_Header.Columns.AddRange(new ColumnHeader[] {
            new BrightIdeasSoftware.OLVColumn { Text = "From", AspectName = "From", Width = 150 },
            new BrightIdeasSoftware.OLVColumn { Text = "To", AspectName = "szTo", Width = 150 },
            new BrightIdeasSoftware.OLVColumn { Text = "Cc", AspectName = "szCc", Width = 100 },
            new BrightIdeasSoftware.OLVColumn { Text = "Subject", AspectName = "Subject", Width = 200 },
            new BrightIdeasSoftware.OLVColumn { Text = "Date", AspectName = "Date", Width = 130 },
            new BrightIdeasSoftware.OLVColumn { Text = "Attachment", AspectName = "Att", Width = 70 },
            new BrightIdeasSoftware.OLVColumn { Text = "Type", AspectName = "szTYPE", Width = 90 }});
        //
        // Panel_Loading
        //
        this.Panel_Loading.BorderStyle = BorderStyle.FixedSingle;
        this.Panel_Loading.Controls.Add(this.Label_Loading);
        this.Panel_Loading.Controls.Add(this.label_loadingFile);
        this.Panel_Loading.Location = new Point(470, 240);
        this.Panel_Loading.Name = "Panel_Loading";
        this.Panel_Loading.Size = new Size(300, 60);
        this.Panel_Loading.Visible = false;
        this.Label_Loading.Location = new Point(8, 8);
        this.Label_Loading.Name = "Label_Loading";
        this.Label_Loading.Size = new Size(42, 42);
        this.label_loadingFile.Location = new Point(58, 20);
        this.label_loadingFile.Name = "label_loadingFile";
        this.label_loadingFile.Size = new Size(236, 20);
        //
        // Panel_Cancel
        //
        this.Panel_Cancel.Controls.Add(this.Button_Cancel);
        this.Panel_Cancel.Location = new Point(570, 306);
        this.Panel_Cancel.Name = "Panel_Cancel";
        this.Panel_Cancel.Size = new Size(100, 34);
        this.Panel_Cancel.Visible = false;
        this.Button_Cancel.Dock = DockStyle.Fill;
        this.Button_Cancel.Name = "Button_Cancel";
        this.Button_Cancel.Text = "Cancel";
        this.Button_Cancel.Click += new EventHandler(this.Button_Cancel_Click);
        //
        // Form1
        //
        this.ClientSize = new Size(960, 576);
        this.Controls.Add(this.Panel_Cancel);
        this.Controls.Add(this.Panel_Loading);
        this.Controls.Add(this.clsMessageHeaderListView_Header);
        this.Controls.Add(this.outlookBar1);
        this.Controls.Add(this.treeView1);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.Browse_Load);
        this.Name = "Form1";
        this.Text = pd.pd_title;
        this.ResumeLayout(false);
    }

    private Button Browse_Load;
    private Label label1;
    private TreeView treeView1;
    private OutlookStyleControls.OutlookBar outlookBar1;
    private BrightIdeasSoftware.ObjectListView clsMessageHeaderListView_Header;
    private Panel Panel_Loading;
    private LoadingControls.LoadingCircle Label_Loading;
    private Label label_loadingFile;
    private Panel Panel_Cancel;
    private Button Button_Cancel;
}
