/*
 * Sets the advertisement game-scene flag while this object is enabled and clears it when disabled.
 */
using UnityEngine;


public class IventControll : MonoBehaviour {

    void Start () {
		
	}

    private void OnEnable()
    {
        Advertisement.Instance.SetGameSceneFlag(true);
    }
    private void OnDisable()
    {
        Advertisement.Instance.SetGameSceneFlag(false);
    }
}
