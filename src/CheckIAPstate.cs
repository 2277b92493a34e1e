using UnityEngine;

using UnityEngine.Purchasing;

public class CheckIAPstate : MonoBehaviour {

    [SerializeField]
    GameObject no_ads_button; 

	void OnEnable () {
        // This is read only on enable, so if initialization finishes later the button stays hidden
        // until the next enable.
        no_ads_button.SetActive(IAPInitializer.initializedCorrectly);
    }
	
	// Update is called once per frame
	void Update () {
		
	}    
}
