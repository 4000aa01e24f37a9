/*
 * Each test drives the main window only through its controls, found by name, on a fresh temp
 * folder that is deleted afterwards. Store writes folder lines for a store, and WriteMsg writes
 * .msg files. Load then answers the load dialog and any message box from timer ticks, and
 * SelectRoot pumps messages until a listing ends. Parallel runs are off for the assembly, because
 * every test shares Application.OpenForms and the message loop.
 */
using BrightIdeasSoftware;
using OutlookStyleControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolbeNia.Tests;

/// <summary>
/// Drives the main window as a user would: its buttons, the load dialog and the tree.
/// </summary>
public sealed class Form1Tests : IDisposable
{
    /// <summary>
    /// Each test gets its own random folder, since xUnit makes a new instance per test; Dispose
    /// deletes it with all it holds.
    /// </summary>
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    private readonly Form1 form = new Form1();

    public Form1Tests() => form.Show();

    public void Dispose()
    {
        form.Dispose();
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Searches nested controls by Name; Single throws when none or several match, so a renamed
    /// control fails at once.
    /// </summary>
    private T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

    private TreeView Tree => Find<TreeView>(form, "treeView1");

    /// <summary>
    /// Lists each node before its children, depth first, without the node itself: for A with
    /// children B(C) and D it gives B, C, D.
    /// </summary>
    private static IEnumerable<TreeNode> Descendants(TreeNode node) => node.Nodes.Cast<TreeNode>().SelectMany(child => Descendants(child).Prepend(child));

    private string Store(params string[] folderLines)
    {
        // Every call writes the same store.pst, so a second call in one test replaces the first
        // store's lines.
        string path = Path.Combine(dir, "store.pst");
        File.WriteAllLines(path, folderLines);
        return path;
    }

    /// <summary>
    /// Clicks Browse/Load and, in the dialog, types and loads each path in turn. Returns the
    /// caption of each message box shown meanwhile, which is closed, as is a dialog left open.
    /// </summary>
    private List<string> Load(params string[] paths)
    {
        var captions = new List<string>();
        var pending = new Queue<string>(paths);
        // Ticks every 200 ms; the timer is disposed when Load returns, which stops further ticks.
        using var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (sender, e) =>
        {
            // Each tick does one thing: close a message box first, else type the next path, else
            // close the dialog once the paths are spent.
            var dialog = Application.OpenForms.OfType<BrowseLoadDialog>().SingleOrDefault();
            // Any other open form is taken as the message box, so its caption is what Load
            // returns.
            var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f != dialog);
            if (box != null)
            {
                captions.Add(box.Text);
                box.Close();
            }
            else if (dialog != null && pending.Count > 0)
            {
                Find<TextBox>(dialog, "textBox_Path").Text = pending.Dequeue();
                // Posted with BeginInvoke, so the click runs after this tick handler has returned
                // rather than inside it.
                dialog.BeginInvoke((Action)Find<Button>(dialog, "Button_Load").PerformClick);
            }
            else
            {
                // A dialog still open here, as after a failed last path, is closed; after a
                // successful load the dialog has closed itself, and this does nothing.
                dialog?.Close();
            }
        };
        timer.Start();
        Find<Button>(form, "Browse_Load").PerformClick();
        return captions;
    }

    private void WriteMsg(string name, string subject, bool full)
    {
        using var email = new MsgKit.Email(new MsgKit.Sender("alice@example.com", full ? "Alice" : ""), subject);
        email.Recipients.AddTo("bob@example.com", "Bob");
        if (full)
        {
            email.Recipients.AddCc("carol@example.com", "Carol");
            email.Attachments.Add(new MemoryStream(new byte[] { 1 }), "a.bin");
            // Given in UTC; the expected Date cell converts it to local time, as the message
            // reader returns SentOn's local time.
            email.SentOn = new DateTime(2024, 5, 17, 10, 30, 0, DateTimeKind.Utc);
        }
        email.Save(Path.Combine(dir, name));
    }

    /// <summary>
    /// Selects the first root and pumps messages until the background listing has shown and
    /// hidden its loading panel; whileListing runs as each row is counted on the loading label.
    /// </summary>
    private ObjectListView SelectRoot(Action whileListing = null)
    {
        // The panel changes visibility twice per listing, shown then hidden, so two changes mark
        // its end.
        int panelChanges = 0;
        Find<Panel>(form, "Panel_Loading").VisibleChanged += (sender, e) => panelChanges++;
        Find<Label>(form, "label_loadingFile").TextChanged += (sender, e) => whileListing?.Invoke();
        Tree.SelectedNode = Tree.Nodes[0];
        // Waits at most 60 seconds, pumping the message loop every 5 ms so the listing's updates
        // reach the form.
        for (var end = DateTime.Now.AddSeconds(60); panelChanges < 2 && DateTime.Now < end; Thread.Sleep(5))
        {
            Application.DoEvents();
        }
        // A listing that timed out leaves the tree locked or Cancel shown and fails here.
        Assert.True(Tree.Enabled);
        Assert.False(Find<Panel>(form, "Panel_Cancel").Visible);
        return Find<ObjectListView>(form, "clsMessageHeaderListView_Header");
    }

    [Fact]
    public void EraseDirectoryRemovesAFolderWithItsFilesAndSubfolders()
    {
        string target = Path.Combine(dir, "target");
        Directory.CreateDirectory(Path.Combine(target, "sub"));
        File.WriteAllText(Path.Combine(target, "a.txt"), "a");
        File.WriteAllText(Path.Combine(target, "sub", "b.txt"), "b");

        Assert.True(Form1.EraseDirectory(target, true));
        Assert.False(Directory.Exists(target));
        // With the folder gone there is nothing to erase, so the second call returns false.
        Assert.False(Form1.EraseDirectory(target, true));
    }

    [Fact]
    public void BrowseLoadShowsEachSourceWithItsFoldersAndRefusesAnEmptyPath()
    {
        string store = Store("Inbox\tIPF.Note", "Inbox\\Sub\tIPF.Note", "Contacts\tIPF.Contact");

        // The empty path gives one error box, and the dialog stays open for the store path that
        // follows.
        Assert.Equal(new[] { Constants.g_convMSG_err }, Load("", store));
        // A folder with no .msg files loads without a message box and adds a second root with no
        // children.
        Assert.Empty(Load(dir));

        Assert.Equal(new[] { store, dir }, Tree.Nodes.Cast<TreeNode>().Select(node => node.Text));
        // FullPath joins node texts with the default backslash separator, so each child path
        // starts with the root's text, the store path.
        Assert.Equal(new[] { "Inbox", "Inbox\\Sub", "Contacts" }.Select(folder => store + "\\" + folder), Descendants(Tree.Nodes[0]).Select(node => node.FullPath));
        Assert.Empty(Tree.Nodes[1].Nodes);
        Assert.Equal(Constants.g_conv_type_MAIL, Find<Label>(form, "label1").Text);
    }

    [Fact]
    public void EachBarButtonShowsOnlyTheFoldersOfItsType()
    {
        string[] lines = { "Inbox\tIPF.Note", "Contacts\tIPF.Contact", "Contacts\\Work\tIPF.Contact", "Tasks\tIPF.Task", "Calendar\tIPF.Appointment", "Journal\tIPF.Journal", "Notes\tIPF.StickyNote" };
        string store = Store(lines);
        Load(store);
        // The mail view expects every folder, whatever its class; each other view expects only the
        // folders of its class.
        var views = new[]
        {
            (Constants.g_conv_type_MAIL, lines.Select(line => line.Split('\t')[0]).ToArray()),
            (Constants.g_conv_type_CONTACT, new[] { "Contacts", "Contacts\\Work" }),
            (Constants.g_conv_type_TASK, new[] { "Tasks" }),
            (Constants.g_conv_type_APPOINTMENT, new[] { "Calendar" }),
            (Constants.g_conv_type_JOURNAL, new[] { "Journal" }),
            (Constants.g_conv_type_NOTE, new[] { "Notes" }),
        };

        var bar = Find<OutlookBar>(form, "outlookBar1");
        // Buttons are indexed in the order they were added, which matches the order of views.
        for (int i = 0; i < views.Length; i++)
        {
            ((Button)bar.Buttons[i]).PerformClick();
            Assert.Equal(views[i].Item1, Find<Label>(form, "label1").Text);
            Assert.Equal(views[i].Item2.Select(folder => store + "\\" + folder), Descendants(Tree.Nodes[0]).Select(node => node.FullPath));
        }
    }

    [Fact]
    public void CheckingANodeChecksAllItsDescendants()
    {
        Load(Store("Inbox\tIPF.Note", "Inbox\\Sub\tIPF.Note", "Inbox\\Sub\\Deep\tIPF.Note", "Contacts\tIPF.Contact"));
        var root = Tree.Nodes[0];

        // Setting Checked in code raises AfterCheck, and the state must reach every level, three
        // deep here.
        root.Checked = true;
        Assert.All(Descendants(root), node => Assert.True(node.Checked));
        root.Checked = false;
        Assert.All(Descendants(root), node => Assert.False(node.Checked));
    }

    [Fact]
    public void SelectingAFolderSourceListsItsMessagesAndSkipsABrokenFile()
    {
        WriteMsg("full.msg", "Full", true);
        WriteMsg("plain.msg", "Plain", false);
        // Not a readable message, so the listing must skip it and still show the other two.
        File.WriteAllText(Path.Combine(dir, "broken.msg"), "not a message");
        Load(dir);
        // The folder source stays the first root, which SelectRoot selects.
        Load(Store("Inbox\tIPF.Note"));
        ((Button)Find<OutlookBar>(form, "outlookBar1").Buttons[1]).PerformClick();

        // Rows are ordered by the Subject cell, so Full comes before Plain whatever order the
        // listing used.
        var rows = SelectRoot().Items.Cast<ListViewItem>().Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text).ToArray()).OrderBy(cells => cells[3]).ToList();

        Assert.Equal(2, rows.Count);
        // Cells follow the columns From, To, Cc, Subject, Date, Attachment and Type; To and Cc end
        // with the separator, From does not.
        Assert.Equal(new[] { "Alice <alice@example.com>", "Bob <bob@example.com>; ", "Carol <carol@example.com>; ", "Full", new DateTime(2024, 5, 17, 10, 30, 0, DateTimeKind.Utc).ToLocalTime().ToString(), "True", "IPM.Note" }, rows[0]);
        // Without a display name, the sender shows its address both as name and as address.
        Assert.Equal(new[] { "alice@example.com <alice@example.com>", "Bob <bob@example.com>; ", "", "Plain" }, rows[1].Take(4));
        // The Date cell, index 4, is skipped, as this message has no sent time.
        Assert.Equal(new[] { "False", "IPM.Note" }, rows[1].Skip(5));

        // Rebuilding the tree moves the selection from node to node while it clears them; the
        // listings that this starts find no node selected, and must still unlock the tree.
        ((Button)Find<OutlookBar>(form, "outlookBar1").Buttons[0]).PerformClick();
        // Pumps for a full second, giving any listing that the rebuild starts time to finish.
        for (var end = DateTime.Now.AddSeconds(1); DateTime.Now < end; Thread.Sleep(5))
        {
            Application.DoEvents();
        }
        Assert.True(Tree.Enabled);
        Assert.False(Find<Panel>(form, "Panel_Loading").Visible);
    }

    [Fact]
    public void CancelStopsTheListingEarly()
    {
        WriteMsg("0.msg", "Mail", false);
        // 300 copies, so the listing is still running when Cancel is pressed.
        for (int i = 1; i < 300; i++)
        {
            File.Copy(Path.Combine(dir, "0.msg"), Path.Combine(dir, i + ".msg"));
        }
        Load(dir);

        // Cancel is pressed on every label change that shows a row count, so the first count stops
        // the listing.
        var list = SelectRoot(() =>
        {
            if (Find<Label>(form, "label_loadingFile").Text.StartsWith(Constants.g_conv_MSG_loading_count))
            {
                Find<Button>(form, "Button_Cancel").PerformClick();
            }
        });

        // Only the row counted before Cancel took effect may remain.
        Assert.Single(list.Items);
    }
}
