/*
 * Shows this object's renderer and box collider only while GD._isInternetAvailable is false,
 * polling that flag every 0.1 seconds once Awake has run.
 */
using UnityEngine;

public class NoInternetConnectionIconGameplay : MonoBehaviour
{
    private Collider _mycollder;
    private Renderer _myRenderer;    
   
    void Awake() 
    {
        _mycollder = gameObject.GetComponent<BoxCollider>();
        _myRenderer = gameObject.GetComponent<Renderer>();
        // Zero initial delay, then a repeat every 0.1 seconds; the handler reads both cached
        // components, so they must exist.
        InvokeRepeating("_UpdateValues", 0, 0.1f);
    }
    void OnEnable()
    {               
    }
    void OnDisable()
    {
    }
    private void PLEventManager_InternetAvailableInGamePlay_EH()
    {
        
        
    }
    private void PLEventManager_InternetGoneInGamePlay_EH()
    {
        
    }
    private void _UpdateValues()
    {
        _myRenderer.enabled = !GD._isInternetAvailable;
        _mycollder.enabled = !GD._isInternetAvailable;
    }
}
