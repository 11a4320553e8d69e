using UnityEngine;
//--------------------------------------------------------------------------------------------------
public delegate void JQEvent(BitControl sender);
