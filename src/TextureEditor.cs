using UnityEngine;

public class TextureEditor : MonoBehaviour
{
    public int width;
    public int height;
    Texture2D texture;

    // Start is called before the first frame update
    void Start()
    {
        texture = new Texture2D(width, height);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
