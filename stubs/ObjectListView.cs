// Stand-in for the ObjectListView control, which no package source here serves: a details
// ListView whose rows are read from model objects, one cell per column.
namespace BrightIdeasSoftware;

public class OLVColumn : ColumnHeader
{
    /// <summary>The name of the model's field or property shown in this column.</summary>
    public string AspectName { get; set; }
}

public class ObjectListView : ListView
{
    public ObjectListView()
    {
        View = View.Details;
        FullRowSelect = true;
    }

    public void AddObject(object model)
    {
        var type = model.GetType();
        Items.Add(new ListViewItem(Columns.Cast<OLVColumn>().Select(column =>
            Convert.ToString(type.GetField(column.AspectName) is { } field ? field.GetValue(model) : type.GetProperty(column.AspectName)?.GetValue(model))).ToArray()));
    }

    public void ClearObjects() => Items.Clear();
}
