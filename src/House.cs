using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Defines a house with pillars and walls
/// </summary>
public class House {
	/// <summary>
	/// Pillars and walls start empty; Destroy currently leaves both lists unchanged.
	/// </summary>
	public List<Pillar> pillars;
	public List<Wall> walls;

	/// <summary>
	/// Creates a house
	/// </summary>
	public House() {
		pillars = new List<Pillar>();
		walls = new List<Wall>();
	}

	/// <summary>
	/// Does not remove the wall from walls, so callers must not rely on it.
	/// </summary>
	public void Destroy(Wall wall) {
	}

	public void Destroy(Pillar pillar) {
	}


}
