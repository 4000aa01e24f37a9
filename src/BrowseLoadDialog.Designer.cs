namespace SolbeNia;

partial class BrowseLoadDialog
{
    private void InitializeComponent()
    {
        this.textBox_Path = new TextBox();
        this.Button_File = new Button();
        this.Button_Folder = new Button();
        this.Button_Load = new Button();
        this.SuspendLayout();
        //
        // textBox_Path
        //
        this.textBox_Path.Location = new Point(12, 14);
        this.textBox_Path.Name = "textBox_Path";
        this.textBox_Path.Size = new Size(380, 23);
        //
        // Button_File
        //
        this.Button_File.Location = new Point(12, 46);
        this.Button_File.Name = "Button_File";
        this.Button_File.Size = new Size(90, 28);
        this.Button_File.Text = "File...";
        this.Button_File.Click += new EventHandler(this.Button_File_Click);
        //
        // Button_Folder
        //
        this.Button_Folder.Location = new Point(108, 46);
        this.Button_Folder.Name = "Button_Folder";
        this.Button_Folder.Size = new Size(90, 28);
        this.Button_Folder.Text = "Folder...";
        this.Button_Folder.Click += new EventHandler(this.Button_Folder_Click);
        //
        // Button_Load
        //
        this.Button_Load.Location = new Point(302, 46);
        this.Button_Load.Name = "Button_Load";
        this.Button_Load.Size = new Size(90, 28);
        this.Button_Load.Text = "Load";
        this.Button_Load.Click += new EventHandler(this.Button_Load_Click);
        //
        // BrowseLoadDialog
        //
        this.AcceptButton = this.Button_Load;
        this.ClientSize = new Size(404, 86);
        this.Controls.Add(this.textBox_Path);
        this.Controls.Add(this.Button_File);
        this.Controls.Add(this.Button_Folder);
        this.Controls.Add(this.Button_Load);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "BrowseLoadDialog";
        this.Text = "Browse/Load";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private TextBox textBox_Path;
    private Button Button_File;
    private Button Button_Folder;
    private Button Button_Load;
}
