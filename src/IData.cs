using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the CSV tables. The first line names the columns and the first column holds the row id;
/// each cell is kept under "Column_id", for example "Name_3".
/// </summary>
public abstract class IData<T> : SingletonBase<T> where T : new()
{
    protected Dictionary<string, string> DataTable = new Dictionary<string, string>();
    protected int DataRow;

    protected IData()
    {
    }

    /// <summary>
    /// Lines may end in "\n" or "\r\n", cells are split on ','. Blank lines and lines with an empty
    /// id are left out of DataRow.
    /// </summary>
    protected void InitData(string tableName)
    {
        DataTable.Clear();
        DataRow = 0;

        TextAsset textAsset = ResourcesLoadManager.Instance.LoadCsv(tableName);
        if (textAsset == null)
        {
            Debug.LogError(tableName + " load fail");
            return;
        }

        string[] lines = textAsset.text.Split('\n');
        string[] columns = lines[0].TrimEnd('\r').Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].TrimEnd('\r').Split(',');
            string id = cells[0].Trim();
            if (id == string.Empty)
            {
                continue;
            }

            for (int j = 1; j < columns.Length; j++)
            {
                // Add throws on a duplicate id, so a table with two rows of one id fails at once.
                DataTable.Add(columns[j].Trim() + "_" + id, j < cells.Length ? cells[j] : string.Empty);
            }
            DataRow++;
        }
    }

    /// <summary>
    /// Nothing to do here: the table is read by the constructor, so calling this only makes sure
    /// the instance exists.
    /// </summary>
    public void JustInit()
    {
    }

    public virtual int GetDataRow()
    {
        return DataRow;
    }

    protected string GetProperty(string column, int id)
    {
        return GetProperty(column, id.ToString());
    }

    /// <summary>
    /// A missing column or id gives an empty string.
    /// </summary>
    protected string GetProperty(string column, string key)
    {
        string value;
        if (DataTable.TryGetValue(column + "_" + key, out value))
        {
            return value;
        }
        return string.Empty;
    }

    /// <summary>
    /// An empty or non-numeric cell gives 0.
    /// </summary>
    protected int GetPropertyToInt(string column, int id)
    {
        int value;
        int.TryParse(GetProperty(column, id), out value);
        return value;
    }
}
