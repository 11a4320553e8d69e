/*
 * A table of rows, each a dictionary from column name to value. NewRow makes an empty row that is
 * already in the table for the caller to fill, and AddRow appends a row built elsewhere.
 */
using System.Collections.Generic;

//--------------------------------------------------------------------------------------------------
public class DataTable {
//--------------------------------------------------------------------------------------------------
	public List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();

	//--------------------------------------------------------------------------------------------------
	public Dictionary<string, object> NewRow() {
		Dictionary<string, object> row = new Dictionary<string, object>();
		// The row is added before it is returned, so keys the caller sets afterwards are already
		// in the table through the shared reference.
		rows.Add(row);
		return row;
	}

	//--------------------------------------------------------------------------------------------------
	public void AddRow(Dictionary<string, object> row) {
		rows.Add(row);
	}
}
