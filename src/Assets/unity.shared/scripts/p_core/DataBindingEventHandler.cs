//--------------------------------------------------------------------------------------------------
public delegate void DataBindingEventHandler(object sender);
