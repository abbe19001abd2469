/*
 * Holds the selected pillar, the selected wall and the current editing mode.
 */
using UnityEngine;

public class SelectionInfo {
	public Pillar selectedPillar;
	public Wall selectedWall;

	public enum SELECTIONMODE { None, Add, Delete, Move }
	public SELECTIONMODE selectionMode = SELECTIONMODE.None;


}
