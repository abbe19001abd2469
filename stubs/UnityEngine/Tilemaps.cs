// Stand-in for Unity's tilemaps (UnityEngine.Tilemaps): cells that keep their tile, the tile's colour
// at SetTile time and a transform matrix. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
        public virtual bool StartUp(Vector3Int position, ITilemap tilemap, GameObject go) => true;
    }

    public class Tile : TileBase
    {
        public Color color = Color.white;
        public GameObject gameObject;
    }

    public class ITilemap { }

    public class Tilemap : Behaviour
    {
        class Cell
        {
            public TileBase tile;
            public Color color = Color.white;
            public Matrix4x4 matrix = Matrix4x4.identity;
        }

        readonly Dictionary<Vector3Int, Cell> cells = new Dictionary<Vector3Int, Cell>();

        // A tile with a GameObject gets an instance of it at the cell (one world unit a cell), then
        // its StartUp.
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                cells.Remove(position);
                return;
            }
            var cell = new Cell { tile = tile };
            cells[position] = cell;
            if (tile is Tile t)
            {
                cell.color = t.color;
                GameObject go = null;
                if (t.gameObject != null)
                    go = Instantiate(t.gameObject, new Vector3(position.x, position.y, position.z), Quaternion.identity);
                tile.StartUp(position, new ITilemap(), go);
            }
        }

        public void ClearAllTiles() => cells.Clear();

        public void SetTransformMatrix(Vector3Int position, Matrix4x4 transform)
        {
            if (cells.TryGetValue(position, out var cell))
                cell.matrix = transform;
        }

        public TileBase GetTile(Vector3Int position) => cells.TryGetValue(position, out var cell) ? cell.tile : null;
        public Color GetColor(Vector3Int position) => cells.TryGetValue(position, out var cell) ? cell.color : Color.white;
        public Matrix4x4 GetTransformMatrix(Vector3Int position) => cells.TryGetValue(position, out var cell) ? cell.matrix : Matrix4x4.identity;
    }
}
