using UnityEngine;

public class GoToAlvonixPage : MonoBehaviour
{
    [SerializeField]
    private string androidPlayStore;
    [SerializeField]
    private string appleAppStore;

    public void GoToPage()
    {
        #if UNITY_ANDROID
            Application.OpenURL(androidPlayStore);
        #elif UNITY_IPHONE
            Application.OpenURL(appleAppStore);
        #endif
    }
}
