using UnityEngine;

/// <summary>
/// Wall that runs from two pillar points, storing a wall type for signal checks
/// </summary>
public class Wall {
	public Pillar start;//start and end are just names, they have no specific meaning
	public Pillar end;

	public House house;

	public enum WALLTYPE { Regular, Reflective, Absorptive, Window};
	public WALLTYPE wallType = WALLTYPE.Regular;

	/// <summary>
	/// Registers itself on both pillars, so the pillars' wall lists stay in step with this wall.
	/// </summary>
	public Wall(Pillar start, Pillar end, House house) {
		this.start = start;
		this.end = end;
		this.house = house;
		//mark pillar as joined
		start.AddWall(this);
		end.AddWall(this);
	}

	/// <summary>
	/// Same as the other constructor but with an explicit wall type.
	/// </summary>
	public Wall(Pillar start, Pillar end, WALLTYPE wallType, House house) {
		this.start = start;
		this.end = end;
		this.wallType = wallType;
		this.house = house;
		//mark pillar as joined
		start.AddWall(this);
		end.AddWall(this);
	}
	/// <summary>
	/// Splits this wall at pillar: this wall keeps start and runs to pillar, and a new wall of the
	/// same type runs from pillar to the old end.
	/// </summary>
	public void InsertBetween(Pillar pillar) {   //used when you want to insert a pillar between a wall
		Wall newWall = new Wall(pillar, end, wallType, house);//generate new wall from the new pillar and your current end pillar
		// The old end must drop this wall before end changes, because RemoveWall matches by the
		// current start and end.
		end.RemoveWall(this);//now that we are done with the end pillar input, remove it from the current wall
		end = pillar;//set that wall to the new pillar
		// If the new wall already links pillar with an equal start and end, AddWall refuses the
		// duplicate.
		pillar.AddWall(this);//having updated both walls, add them to the new pillar (aka this new guy) 

		// Only the new wall is added to the house; this wall is already in the list.
		house.walls.Add(newWall);
	}
	//used before deleting the wall. Otherwise the pillars will still have the coords leading to the deleted wall.
	public void PrepForDestroy() {
		// Must run before end or start change, since RemoveWall compares by endpoints.
		start.RemoveWall(this);
		end.RemoveWall(this);
	}

	/// <summary>
	/// Compares itself to another wall, also considering a wall with swapped start and end to be equal
	/// </summary>
	public bool Equals(Wall wall) {
		// Compares pillar references, not coordinates, so two pillars at the same spot still count
		// as different.
		return (wall.start == start && wall.end == end)||(wall.start ==end && wall.end==start);
	}
}
