/*
 * Enables a named GameSound from AudioManager whenever the linked cat's IsSitting reports true,
 * and disables it when this component is disabled.
 */
using UnityEngine;

public class LatosoSound : MonoBehaviour {

    [SerializeField]
    CatAnimatorHelper animHelper;

    [SerializeField]
    string soundName;

    GameSound sound;

    // Use this for initialization
    void Start () {
        sound = AudioManager.instance.GetGamesoundFor(soundName);
	}

    void Update()
    {
        sound.enabled = animHelper.IsSitting();
    }

    private void OnDisable()
    {
        if (sound != null)
        {
            sound.enabled = false;
        }
    }
}
