/*
 * Button handlers that open store pages for the running app. RateUs opens the app's own details
 * page using the cached identifier. FreeGamesBtn maps the identifier's company part to a publisher
 * name and opens a publisher search with it.
 */
using System.Linq;
using UnityEngine;

public class URLButton : MonoBehaviour {

    string bundle;
    string companyName;

    void Awake()
    {
        // Both handlers read bundle, so they depend on Awake having run first.
        bundle = Application.identifier;
    }

    /// <summary>
    /// The publisher name comes from the identifier's company part, its first two dot-separated
    /// names. If no case matches, companyName keeps its previous value.
    /// </summary>
    void SetCompanyName()
    {
        // For example, "com.zalteza.trucks" splits into three names, and the first two are joined
        // again as "com.zalteza".
        switch (string.Join(".", bundle.Split('.').Take(2)))
        {
            case "com.evrotro":
                companyName = "Publisher+One";
                break;
            case "com.sellatia":
                companyName = "Publisher+Two";
                break;
            case "com.zalteza":
                companyName = "Publisher+Three";
                break;
            case "com.renvezo":
                companyName = "Publisher+Four";
                break;
            case "com.bridavan":
                companyName = "Publisher+Five";
                break;
            case "com.rallerio":
                companyName = "Publisher+Six";
                break;
            default:
                break;
        }
    }

    public void FreeGamesBtn()
    {
        
        SetCompanyName();
        if (Debug.isDebugBuild)
        {
            Debug.Log(companyName);
        }

        // If no case has ever matched, companyName is null and the query ends with just "pub:",
        // because string concatenation treats null as empty.
        Application.OpenURL("market://search?q=pub:" + companyName);
    }

    public void RateUs()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(bundle);
        }

        Application.OpenURL("market://details?id=" + bundle);
    }
}
