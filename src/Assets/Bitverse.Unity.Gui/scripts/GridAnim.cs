/*
 * Named values for how a grid animates its rows. Nothing in this code reads them, so none has
 * behaviour here.
 */
using UnityEngine;

//--------------------------------------------------------------------------------------------------
public enum GridAnim {
//--------------------------------------------------------------------------------------------------
	none,
	startTop,
	startCenter,
	startBottom,
	startRandomTop,
	startRandom,
	startTopRight,
	startRight,
	fade,
	randomFade
}
