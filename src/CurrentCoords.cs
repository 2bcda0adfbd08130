using UnityEngine;
using UnityEngine.UI;

public class CurrentCoords : MonoBehaviour
{
    public Text pos_text;

    // Start is called before the first frame update
    void Start()
    {
        // In non-debug builds the label is hidden, though Update still writes to it.
        if (!Debug.isDebugBuild)
            pos_text.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Skip the update while the manager holds no player transform.
        Transform pTrans = GameManager.instance.playerTransform;
        if (pTrans != null)
            pos_text.text = "Player pos: " + pTrans.localPosition.ToString();
    }
}
