/*
 * Loads a CSV file under SelfLocalData/ into a table keyed by "column_id", and writes a default
 * CSV first when the file is missing. Subclasses implement InitData and call CheckAndInitData,
 * which loads the rows and then gathers each row's Note value. GetProperty returns an empty string
 * for a missing cell.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class BasicSelfLocalData
{
	protected Hashtable DataTable;
	protected int DataRow;
	protected List<string> idList = new List<string>();
	protected List<string> noteList = new List<string>();

	public static string folderName = "SelfLocalData/";

	protected BasicSelfLocalData()
	{ }

	public abstract void InitData();

	/// <summary>
	/// Creates the folder and the default file only if they are absent, so existing edits are kept.
	/// Notes are gathered after RefreshData because they need the fresh idList.
	/// </summary>
	protected void CheckAndInitData(string filename, string csvinitstr)
	{
		if ( !FileTool.IsFolderExists( folderName ) )
			FileTool.CreateFolder( folderName );

		if ( !FileTool.IsFileExists( filename ) )
			FileTool.createORwriteFile( filename, csvinitstr );

		RefreshData( filename );
		noteList.Clear();
		for ( int i = 0; i < idList.Count; i++ )
		{
			noteList.Add(GetProperty("Note", idList[i]));
		}
	}

	private void RefreshData(string filename)
	{
		if (DataTable == null)
			DataTable = new Hashtable();
		else
			DataTable.Clear();

		idList.Clear();

		string info = FileTool.ReadFile(filename, false);
		// Rows are split on '\r' only, so with CRLF endings every later row starts with '\n'. The
		// Trim below strips it from the id.
		var valueInfo = info.Split('\r');

		string[][] csvdata = new string[valueInfo.Length][];
		for (int i = 0; i < valueInfo.Length; i++)
			csvdata[i] = valueInfo[i].Split(',');


		int rownum = csvdata.Length;
		int colnum = csvdata[0].Length;
		// The header row is excluded, and each blank row is subtracted in the loop.
		DataRow = rownum - 1;
		for (int i = 1; i < rownum; i++)
		{
			if (csvdata[i][0] == "\n" || csvdata[i][0] == string.Empty)
			{
				DataRow -= 1;
				continue;
			}

			string id = csvdata[i][0].Trim();
			idList.Add(id);

			for (int j = 1; j < colnum; j++)
			{
				// For example, column Note and id 3 give the key "Note_3". A duplicate id makes
				// Hashtable.Add throw, as does a row shorter than the header.
				DataTable.Add(csvdata[0][j] + "_" + id, csvdata[i][j]);
			}
		}
	}

	public int GetDataRow()
	{
		return DataRow;
	}

	public bool IsIDExist(string Id)
	{
		return idList.Contains(Id);
	}
	public List<string> GetIDList()
	{
		return idList;
	}

	public List<string> GetNoteList()
	{
		return noteList;
	}

	protected virtual string GetProperty(string name, int id)
	{
		return GetProperty(name, id.ToString());
	}

	protected virtual string GetProperty(string name, string id)
	{
		string dic = name + "_" + id;
		if (DataTable.ContainsKey(dic))
			return DataTable[dic].ToString();

		return string.Empty;
	}
}
