using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point, with some x and y value relative to the upper right corner
/// </summary>
public class Pillar {
	/// <summary>
	/// Coordinates are integers, so positions snap to whole units.
	/// </summary>
	public int x;
	public int y;
	public List<Wall> walls;
	public House house;
	
	/// <summary>
	/// house stays unset here; callers must assign it.
	/// </summary>
	public Pillar(int x, int y) {
		this.x = x;
		this.y = y;
		walls = new List<Wall>();
	}

	/// <summary>
	/// moves to the position closest to x,y that is on the axis the wall is
	/// </summary>
	/// <returns>If no valid axis position, returns false</returns>
	public bool MoveCloseTo(int x, int y) {
		// Neither flag is ever set in the loop, so x and y are always both applied and the method
		// always returns true.
		bool xBeenSet = false;
		bool yBeenSet = false;
		for(int n=0;n<walls.Count;n++) {
			if(xBeenSet) {    // x has already been changed, our only option is to have y set to valid
				if(yBeenSet)
					return false;
			}
		}
		if (!xBeenSet)
			this.x = x;
		if (!yBeenSet)
			this.y = y;
		return true;
	}
	//used before deleting the pillar. Otherwise the walls will still point to the pillar as their child.
	public void PrepForDestroy() {
		// Walks backwards because each wall's PrepForDestroy removes it from this list while
		// looping.
		for(int n=walls.Count-1;n>=0;n--) {
			walls[n].PrepForDestroy();
		}
	}

	/// <summary>
	/// Removes the link to the wall from the list of walls linked to
	/// </summary>
	/// <param name="wall"></param>
	public void RemoveWall(Wall wall) {
		// Removing inside a forward loop skips the element after a match; only one match is
		// expected because AddWall blocks duplicates.
		for(int n=0;n<walls.Count;n++) {
			if (walls[n].Equals(wall))
				walls.RemoveAt(n);
		}
	}

	/// <summary>
	/// Compares whether two pillars are equal. Doesn't check if they have the same walls
	/// </summary>
	public bool Equals(Pillar pillar) {
		// Compares by position only, unlike Wall.Equals which compares pillar references.
		return x == pillar.x && y == pillar.y;
	}

	/// <summary>
	/// Adds a wall to the list of walls. Doesn't add duplicates, returns false in that case
	/// </summary>
	/// <param name="wall"></param>
	/// <returns>If addition succeded</returns>
	public bool AddWall(Wall wall) {    // AddWall first checks if the pillar already has the wall attatched to it, denying the option if so.
		// Duplicates are detected with Wall.Equals, so a reversed wall counts as the same one.
		for(int n=0;n<walls.Count;n++) {
			if (walls[n].Equals(wall))
				return false;
		}
		walls.Add(wall);
		return true;
	}
}
