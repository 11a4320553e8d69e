/*
 * Turns a DataTable into a scrolling list of GUI rows by cloning a hidden row template once per
 * data dictionary and filling the template's named child controls from the dictionary values.
 * BindTable clears and rebuilds every row, while AddNewRow appends one row, places it by its
 * rowIndex and can play an entry animation. Refresh and Sort reposition rows from rowIndex through
 * UpdateRowBounds, and ResizeControls fits the rows group to the row count. Callers hook in
 * through the DataBinding, NewRowAdded, RowMouseClick, RowIndexChanged and RowCompare delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using Bitverse.Unity.Gui;

public class GridController : MonoBehaviour
{
    private DataTable _table;

    private List<GridRow> _rows;
    
    public GridAnim anim;

    public GridAnimSpeed animSpeed;

    public Color rowColor;

    public Color rowEnterColor;

    private BitGroup _control;
    private BitGroup _headerControl; 
    private BitLabel _columnText;
    private BitScrollView _scrollControl;
    private BitGroup _rowsGroup;
    private BitSprite _loadingAnim;
    
    public DataBindingEventHandler DataBinding;
    public NewRowAddedEventHandler NewRowAdded;
    public MouseClickEventHandler RowMouseClick;
    public RowIndexChangedEventHandler RowIndexChanged;
    public RowCompareEvent RowCompare;

    public object data;

    public BitControl control
    {
        get { return _control; }
    }

    public DataTable table
    {
        get { return _table; }
    }

    public List<GridRow> rows
    {
        get { return _rows; }
    }

    public BitGroup container
    {
        get{ return _rowsGroup; }
    }

    public float rowWidth
    {
        get{ return rowTemplate.Size.Width; }
    }

    public float rowHeight
    {
        get{ return rowTemplate.Size.Height; }
    }

    public string columnText
    {
        get { return _columnText.Text; }
        set { _columnText.Text = value; }
    }

    public bool loadingAnim
    {
        get { return _loadingAnim.Visible; }
        set { _loadingAnim.Visible = value; }
    }

    public int rowMargin;

    public bool disableAutoResize;

    public BitGroup rowTemplate;

    /// <summary>
    /// Child controls are found by fixed names, so the prefab has to contain them. An assigned
    /// rowTemplate takes priority over the "_rowTemplate" child.
    /// </summary>
    void Awake ()
    {
        _rows = new List<GridRow>();
        _control = GetComponent<BitGroup>();
        _headerControl = _control.GetControlInChildren<BitGroup>("_headerControl"); 
        _loadingAnim = _control.GetControlInChildren<BitSprite>("_loadingAnim");
        _scrollControl = _control.GetControlInChildren<BitScrollView>("_scrollControl");
        _rowsGroup = _control.GetControlInChildren<BitGroup>("_rowsGroup");
        if (rowTemplate == null)
            rowTemplate = _control.GetControlInChildren<BitGroup>("_rowTemplate");
        // The column label is optional, and a failed lookup is ignored. In that case _columnText
        // stays null.
        try 
        {
            _columnText = _control.GetControlInChildren<BitLabel>("_columnText");
        } catch {}

        // The template only serves as a source for clones, so it is hidden and never shown as a
        // row itself.
        rowTemplate.Visible = false;
        loadingAnim = false;
    }

    void Start ()
    {
	}

    public void SetTitleColor(Color c)
    {
        _columnText.SetColor(c);
    }

    /// <summary>
    /// Destroys the GameObjects of all existing rows before rebuilding. A null table simply leaves
    /// the grid empty. The DataBinding delegate fires last, after the rows exist and the sizes are
    /// updated.
    /// </summary>
    public void BindTable(DataTable Table)
    {
        _table = Table;

        foreach (GridRow r in _rows)
        {
            Destroy(r.control.gameObject);
        }
        _rows.Clear();
        rowTemplate.Location = new Point(0, 0);
        if (_table != null)
        {
            foreach (Dictionary<string, object> data in _table.rows)
            {
                AddNewRow(data);
            }
        }

        ResizeControls();
        loadingAnim = false;
        if (DataBinding != null) 
            DataBinding(this);
    }

    /// <summary>
    /// Clones the template, then gives the row and every child control a fresh Guid, so clones do
    /// not share IDs with the template or with each other. The control's Data points back to the
    /// GridRow, which is what OnRowMouseClick hands to listeners.
    /// </summary>
    public void AddNewRow(Dictionary<string, object> data)
    {
        GridRow newRow = new GridRow();
        GameObject newObj = GameObject.Instantiate(rowTemplate.gameObject);
        newRow.grid = this;
        newRow.items = new Dictionary<string, object>();
        newRow.control = newObj.GetComponent<BitGroup>();
        newRow.control.ID = System.Guid.NewGuid();
        newRow.control.Visible = true;
        newRow.control.Data = newRow;
        newRow.control.Parent = _rowsGroup;
        newRow.control.MouseClick += OnRowMouseClick;
        if (rowColor.a > 0)
            newRow.control.SetColor(rowColor);
        if (rowEnterColor.a > 0)
            newRow.control.enterColor = rowEnterColor;
        // id and the initial rowIndex both equal the count before insertion, so the first row gets
        // 0.
        newRow.id = _rows.Count;
        newRow.rowIndex = newRow.id;
        newRow.control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        List<BitControl> childs = new List<BitControl>();
        newRow.control.FindAllControls(childs);
        foreach (BitControl c in childs)
        {
            c.ID = System.Guid.NewGuid();
        }

        //init row
        foreach (KeyValuePair<string,object> b in data)
        {
            try 
            {
                if(b.Key == "object")
                {
                    newRow.data = b.Value;
                }

                BitControl c = newRow[b.Key];
                if (c == null)
                {
                    newRow.items[b.Key] = b.Value;
                }
                else if (b.Value is bool)
                {
                    c.Visible = (bool)b.Value;
                }
                else if (b.Value is Color)
                {
                    c.SetColor((Color)b.Value);
                }
                else if (b.Value is Texture)
                {
                    c.Image = b.Value as Texture;
                }
                else
                {
                    c.Text = b.Value.ToString();
                }
            }
            catch {}
        }
        _rows.Add(newRow);
        UpdateRowBounds(newRow);

        if (NewRowAdded != null)
            NewRowAdded(this, newRow);

        // Faster speed presets raise both the fade duration and the move speed. The default is
        // used when animSpeed matches none of the listed values.
        if (anim != GridAnim.none )
        {
            float velFade = 0.25f;
            float pixSpeed = 100;
            if (animSpeed == GridAnimSpeed.normal)
            {
                velFade = 0.3f;
                pixSpeed = 150;
            }
            else if (animSpeed == GridAnimSpeed.fast)
            {
                velFade = 0.35f;
                pixSpeed = 225;
            }
            else if (animSpeed == GridAnimSpeed.fastest)
            {
                velFade = 0.4f;
                pixSpeed = 275;
            }

            // startPos begins at zero, so modes that set only one axis keep 0 on the other axis.
            // For example, startTopRight starts at y 0.
            Vector2 startPos = Vector2.zero;
            int containerHeight = (int)_rowsGroup.Size.Height;
            if (anim == GridAnim.startCenter)
            {
                startPos.y = containerHeight / 2;
            }
            else if (anim == GridAnim.startBottom)
            {
                startPos.y = containerHeight;
            }
            else if (anim == GridAnim.startRandomTop)
            {
                startPos.y = newRow.position.y + Geom.Randomize(-(int)rowHeight * 4, (int)rowHeight * 4);
            }
            else if (anim == GridAnim.startRandom)
            {
                startPos.x = newRow.position.x + Geom.Randomize((int)rowWidth / 3, (int)rowWidth); 
                startPos.y = newRow.position.y + Geom.Randomize(-(int)rowHeight * 4, (int)rowHeight * 4); 
            }
            else if (anim == GridAnim.startTopRight)
            {
                startPos.x = newRow.position.x + Geom.Randomize((int)rowWidth / 3, (int)rowWidth); 
            }
            else if (anim == GridAnim.startRight)
            {
                startPos.x = newRow.position.x + Geom.Randomize((int)rowWidth / 3, (int)rowWidth); 
                startPos.y = newRow.position.y; 
            }
            else if (anim == GridAnim.fade)
            {
                JQ.Hide(newRow.control);
                // Rows appear one after another. With the normal preset the step is 0.5 - 0.3 =
                // 0.2, so row 4 starts after 4 × 0.2 = 0.8. The return skips the move animation.
                JQ.Trigger(newRow.id * (0.5f - velFade), delegate(BitControl target) {
                    try {
                        JQ.Fade(newRow.control, 0, 1, velFade);
                    } catch {}
                }, null);
                return;
            }
            else if (anim == GridAnim.randomFade)
            {
                JQ.Hide(newRow.control);
                // The delay is a random multiple of (0.5 - velFade), so rows fade in out of order.
                JQ.Trigger(Geom.Randomize(1, 10) * (0.5f - velFade), delegate(BitControl target) {
                    try {
                        JQ.Fade(newRow.control, 0, 1, velFade);
                    } catch {}
                }, null);
                return;
            }
            JQ.Fade(newRow.control, 0, 1, velFade);
            JQ.Move(newRow.control, startPos, newRow.position, pixSpeed);
        }
    }

    /// <summary>
    /// Places the row purely by rowIndex, keeping its X. For example, rowHeight 20, rowMargin 4 and
    /// rowIndex 3 give y = 24 × 3 = 72. position caches the resulting spot, which is used as the
    /// target for entry animations.
    /// </summary>
    private void UpdateRowBounds(GridRow row)
    {
        row.control.Size = new Size(rowWidth, rowHeight);
        row.control.Location = new Point(row.control.Location.X, ((rowHeight + rowMargin) * row.rowIndex));
        row.position = row.control.Location.Position;
    }

    private void OnRowMouseClick(object sender, MouseEventArgs e)
    {
        if (RowMouseClick != null)
        {
            RowMouseClick((sender as BitControl).Data, e);
        }
    }
    
    /// <summary>
    /// The content height is rows × (rowHeight + rowMargin). When disableAutoResize is set, that
    /// size is used as is.
    /// </summary>
    private void ResizeControls()
    {
        float clientWidth = _scrollControl.Size.Width;
        float clientHeight = _rows.Count * (rowHeight + rowMargin);
        if (disableAutoResize)
        {
            _rowsGroup.Size = new Size(clientWidth, clientHeight);
            return;
        }
        // When rows overflow the scroll view, the width shrinks by 16. For example, 5 rows at 24
        // is 120 against a view of 100. When rows are shorter than the view, the group is
        // stretched to the view height minus 1.
        if (clientHeight > _scrollControl.Size.Height)
        {
            clientWidth -= 16;
        }
        else if (clientHeight < _scrollControl.Size.Height)
        {
            clientHeight = _scrollControl.Size.Height - 1;
        }
        _rowsGroup.Size = new Size(clientWidth, clientHeight);
    }

    /// <summary>
    /// Call this after changing row size, margin or rowIndex values, so layout and positions are
    /// recomputed.
    /// </summary>
    public void Refresh()
    {
        ResizeControls();

        foreach (GridRow r in _rows)
        {
            UpdateRowBounds(r);
        }
    }

    /// <summary>
    /// Ranks each row by counting the other rows that RowCompare places before it. Only exact -1
    /// (ascending) or 1 (descending) results count, and ties are broken by list order. For example,
    /// with values 3, 1 and 2 ascending, the row holding 3 has two smaller rows, so its rowIndex
    /// becomes 2. The rows list itself is not reordered. Only rowIndex and the positions change.
    /// </summary>
    public void Sort(string key, SortType sort)
    {
        if(RowCompare == null) return;

        for (int i = 0; i < rows.Count; i++)
        {
            int orderIndex = 0;

            for (int j = 0; j < rows.Count; j++)
            {
                if (j != i)
                {
                    int x = RowCompare(key, rows[j], rows[i]);
                    if(x == 0)
                    {
                        if(i > j) orderIndex++;
                    }
                    else
                    if (sort == SortType.asc && x == -1)
                    {
                        orderIndex++;
                    }
                    if (sort == SortType.desc && x == 1)
                    {
                        orderIndex++;
                    }
                }
            }
            rows[i].rowIndex = orderIndex;
            UpdateRowBounds(rows[i]);
            if(RowIndexChanged != null)
            {
                RowIndexChanged(this, rows[i]);
            }
        }
    }
}

public class GridRow
{
    public int id;
    public int rowIndex;
    public Vector2 position;
    public object data;

    public BitGroup control;
    public GridController grid;

    public Dictionary<string, object> items;

    /// <summary>
    /// Looks up a child control by name inside this row's clone.
    /// </summary>
    public BitControl this[string key]
    {
        get { return control.GetControlInChildren<BitControl>(key); }
    }

    public string value(string key)
    {
        return this.control.GetControlInChildren<BitControl>(key).Text;
    }

    /// <summary>
    /// The typed accessors parse the named control's Text with System.Convert, so text that does
    /// not parse throws.
    /// </summary>
    public bool boolValue(string key)
    {
        return System.Convert.ToBoolean(this.control.GetControlInChildren<BitControl>(key).Text);
    }

    public byte byteValue(string key)
    {
        return System.Convert.ToByte(this.control.GetControlInChildren<BitControl>(key).Text);
    }

    public int intValue(string key)
    {
        return System.Convert.ToInt32(this.control.GetControlInChildren<BitControl>(key).Text);
    }

    public float floatValue(string key)
    {
        return System.Convert.ToSingle(this.control.GetControlInChildren<BitControl>(key).Text);
    }

    public BitControl[] GetControls()
    {
        return control.GetComponentsInChildren<BitControl>();
    }
}

