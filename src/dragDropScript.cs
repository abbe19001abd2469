using UnityEngine;
using UnityEngine.EventSystems;


/// <summary>
/// Inventory icon that, when dropped, spawns a router in the world and removes itself.
/// </summary>
public class dragDropScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private RectTransform rect;
    private Vector3 initPos;
    [SerializeField]
    private GameObject rout;
    [SerializeField]
    private RunButton rnbtn;
    private bool dragged = false;

    private bool canPlace = true;
    // Start is called before the first frame update
    void Start()
    {
        rect = GetComponent<RectTransform>();
        // Remembered screen position so the icon can snap back to the inventory.
        initPos = rect.position;

    }

    public void resetPlace()
    {
        canPlace = true;
        rect.position = initPos;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        print("clicked");
        if (canPlace)
        {
            dragged = true;
            // Drawn last among siblings, so it renders on top while held.
            rect.SetAsLastSibling();//so it doesn't appear behind other items when held
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (dragged)
        {
            dragged = false;
            // Blocks any second placement from this icon.
            canPlace = false;
            rect.position = initPos;//sets position in inventory to initial pos.

            // Converts the screen mouse position to world space and flattens z to 0.
            GameObject mouseHeld = Instantiate(rout, new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0), Quaternion.identity);
            //spawns a new router at the mouse position
            rnbtn.setSpawnedObject(mouseHeld);

            // Points the router back to this icon even though the icon is destroyed just after.
            mouseHeld.GetComponent<spawnRouter>().x = this;
            Destroy(this.gameObject);
        }
        else
        {
            resetPlace();
        }

    }
    // Update is called once per frame
    void Update()
    {
        if (dragged)
        {
            rect.position = Input.mousePosition;//set position to mouse position- if that didn't hint that this was coming towards the position, then idk wha to say)
        }
    }
}
