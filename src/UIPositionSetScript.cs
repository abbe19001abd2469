/*
 * Lays out the in-game side panel once at start. It makes the panel a full-height strip on the
 * right edge of the screen, stacks the router and extender icons near its top, and places the
 * pause and run buttons near its bottom. It centres the calculating text horizontally near the top
 * of the screen. All positions are in screen pixels and are never recomputed, because Update is
 * empty.
 */
using UnityEngine;

public class UIPositionSetScript : MonoBehaviour
{
    private const int borderGap = 6; // Gap for the border
    private const int borderSize = 1; // The size of the border

    private const int invenSize = 100;
    [SerializeField]
    private GameObject routerIcon;
    [SerializeField]
    private GameObject extenderIcon;
    [SerializeField]
    private GameObject pauseButton;
    [SerializeField]
    private GameObject runButton;
    [SerializeField]
    private GameObject calculatingText;
    // Start is called before the first frame update
    void Start()
    {
        RectTransform rect = GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(invenSize, Screen.height);
        // The centre sits invenSize/2 + borderSize from the right edge, so with invenSize 100 it
        // is Screen.width - 51.
        rect.position = new Vector3(Screen.width - invenSize / 2 - borderSize, Screen.height / 2);

        RectTransform iconTransform = routerIcon.GetComponent<RectTransform>();
        iconTransform.position = new Vector3(rect.position.x, rect.rect.height - 37 - borderGap - borderSize);

        RectTransform pIconTransform = extenderIcon.GetComponent<RectTransform>();
        pIconTransform.position = new Vector3(rect.position.x, rect.rect.height - 112 - borderGap * 2 - borderSize);

        RectTransform pauseButtonT = pauseButton.GetComponent<RectTransform>();
        pauseButtonT.position = new Vector3(rect.position.x, 13 + borderSize + borderGap * 2);

        RectTransform runButtonT = runButton.GetComponent<RectTransform>();
        runButtonT.position = new Vector3(rect.position.x, 39 + borderSize + borderGap * 5);

        RectTransform calTransform = calculatingText.GetComponent<RectTransform>();
        calTransform.position = new Vector3(Screen.width / 2 , Screen.height - calTransform.rect.height/2 - 10);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
