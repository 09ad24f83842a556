/*
 * Each frame, scans every trackable behaviour known to Vuforia's state manager and sets up any
 * that lacks the "IT_" marker. Setup adds TurnOffBehaviour, DefaultTrackableEventHandler and
 * ProxyImageTargetBehaviour. It renames the object so later frames skip it and asks the proxy to
 * build content for GD._currentDataSetName. Start indexes the contents list by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections;
using Vuforia;

public class RuntimeImageTargetListener : MonoBehaviour
{
    
    public List<Transform> contents;
    private Dictionary<string, Transform> _imageTargetContents;
    private StateManager _stateManager;
    private IEnumerable<TrackableBehaviour> _activeTrackableBehaviours;
    private ObjectTracker objTracker;
    
	// Use this for initialization
	void Start ()
    {
        _stateManager = TrackerManager.Instance.GetStateManager ();
        objTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();

        _prepareImageTargetContents();
        
	}
    
    private void _prepareImageTargetContents (){
        _imageTargetContents = new Dictionary<string, Transform>();        
        
        foreach (Transform t in contents) {
            // Dictionary.Add throws if two content transforms share a name.
            _imageTargetContents.Add(t.name, t);
        }
    }

	// Update is called once per frame
	void Update ()
    {    
       _activeTrackableBehaviours = _stateManager.GetTrackableBehaviours();

       foreach (TrackableBehaviour tBehaviour in _activeTrackableBehaviours) {
       
        // Contains, not StartsWith, is used, so any name holding "IT_" anywhere is treated as
        // already set up.
        if(tBehaviour != null && !tBehaviour.name.Contains("IT_") ){
            Debug.Log ("_#_#_# : " +tBehaviour.name + " :: " + tBehaviour.TrackableName );
            Debug.Log ("_#_#_#_#_#_#_#_# : " + tBehaviour.Trackable.Name );
            
            
            _addExtraBehaviours(tBehaviour.gameObject);
            // The rename happens after setup, so each target is processed in one frame only.
            tBehaviour.name = "IT_" +tBehaviour.TrackableName;
            
            // This finds the component just added by _addExtraBehaviours.
            ProxyImageTargetBehaviour pitBehaviour = tBehaviour.gameObject.GetComponent<ProxyImageTargetBehaviour>();
            if(pitBehaviour != null){
                pitBehaviour._Assemble(tBehaviour.TrackableName, GD._currentDataSetName);
            }
        }
       
       }   
        

       _activeTrackableBehaviours = _stateManager.GetActiveTrackableBehaviours();
       foreach (TrackableBehaviour tBehaviour in _activeTrackableBehaviours) {
     
       }     
        
	}

   
   private void _addExtraBehaviours (GameObject go){
       go.AddComponent<TurnOffBehaviour>();
       go.gameObject.AddComponent<DefaultTrackableEventHandler>();   
       go.gameObject.AddComponent<ProxyImageTargetBehaviour>(); 
   }


}
