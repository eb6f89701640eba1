using UnityEngine;

// This is a MonoBehaviour class , need to add to first scene in the Main Camera object
public class TCManager : MonoBehaviour {
    /// <summary>
    /// Runs Init once when this component starts, so the native routine starts with the scene.
    /// </summary>
    void Start() {
        TCPlugin.Init();
    }
}
