//--------------------------------------------------------------------------------------------------
public delegate int RowCompareEvent(string key, GridRow rowA, GridRow rowB) ;
