//--------------------------------------------------------------------------------------------------
public delegate void RowClickEventHandler(GridRow row) ;
