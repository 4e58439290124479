/*
 * Shows the application's protocol-less web URL in a text mesh, or hides the label and its parent
 * button when the URL is empty. Static helpers return that URL with an http prefix, or the shop
 * URL for the current OS.
 */
using UnityEngine;

[AddComponentMenu("TordeRel/Bridge/GUI/Screens/URLLabel")]
public class URLLabel : MonoBehaviour {
    // Use this for initialization
    void Start () {
        tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();

        string url = GetURLWithoutProtocol();
        // Needs a parent that has a Renderer and a SpriteButton.
        if (null == url || url.Length == 0)
        {
            GetComponent<Renderer>().enabled = false;
            Transform parentFrame = transform.parent;
            parentFrame.GetComponent<Renderer>().enabled = false;
            parentFrame.GetComponent<SpriteButton>().enabled = false;
        }
        else
        {
            textMesh.text = url;
            textMesh.Commit();
        }
	}

    public static string GetURLWithoutProtocol()
    {
        return BridgeConstructorApplication.Instance.webURL;
    }

    public static string GetURL()
    {
        string url = GetURLWithoutProtocol();
        if( string.IsNullOrEmpty( url ) == true )
        {
            return url;
        }
        return "http://" + url;
    }

    public static string GetShopURL_FullVersion()
    {
        return BridgeConstructorApplication.Instance.shopURLFullVersion_currentOS;
    }
}
