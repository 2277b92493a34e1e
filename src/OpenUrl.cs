/*
 * Exposes Application.OpenURL as a component method taking the address to open.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
