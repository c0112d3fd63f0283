/*
 * Opens websiteAddress in the default browser when a UI event calls OpenURLOnClick.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string websiteAddress;

    public void OpenURLOnClick()
    {
        Application.OpenURL(websiteAddress);
    }

}
