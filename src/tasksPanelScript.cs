using UnityEngine;
using UnityEngine.UI;

public class tasksPanelScript : MonoBehaviour
{
    [SerializeField]
    private Text txt;
    // Start is called before the first frame update
    void Start()
    {
        RectTransform rect = GetComponent<RectTransform>();
        // Pins the panel to the top-left corner, given a center pivot.
        rect.position = new Vector3( rect.rect.width / 2, Screen.height - rect.rect.height / 2);

        // Replaces the serialized reference with the first Text found among children.
        txt = GetComponentInChildren<Text>();
        setText("Get the best coverage with your router!");

    }

    public void setText(string input)
    {
        txt.text = input;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
