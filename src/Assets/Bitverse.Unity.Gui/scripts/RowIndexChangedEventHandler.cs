//--------------------------------------------------------------------------------------------------
public delegate void RowIndexChangedEventHandler(object sender, GridRow row);
