//--------------------------------------------------------------------------------------------------
public delegate void NewRowAddedEventHandler(object sender, GridRow row);
