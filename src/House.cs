using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Defines a house with pillars and walls
/// </summary>
public class House {
	/// <summary>
	/// Pillars and walls start empty; Destroy unlinks a wall or a pillar (with its walls) and removes it.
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
	/// Unlinks the wall from its pillars and removes it from walls.
	/// </summary>
	public void Destroy(Wall wall) {
		wall.PrepForDestroy();
		walls.Remove(wall);
	}

	public void Destroy(Pillar pillar) {
		walls.RemoveAll(pillar.walls.Contains);
		pillar.PrepForDestroy();
		pillars.Remove(pillar);
	}


}
