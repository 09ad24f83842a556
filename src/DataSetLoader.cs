using UnityEngine;
using System.Collections;

#if UNITY_IPHONE


#endif


using Vuforia;

public class DataSetLoader : MonoBehaviour
{
	
	private string _URLSERVER = "http://welravel.com/pldemo/assets/unity3d/versions/"; 

	private string _dataSetName;
	private string _dataSetPathLOCAL;
	private string _XMLFilePathLOCAL;
	
	private TargetContentManager _targetContentManager;

	private int versionCounter;

	void Awake ()
	{
	
		versionCounter = GD._currentAppVersion;

		Debug.Log("Version @ awake ::::::   " + versionCounter);

		VuforiaAbstractBehaviour vuforiaBehaviour = (VuforiaAbstractBehaviour)FindObjectOfType(typeof(VuforiaAbstractBehaviour));
		
		if (vuforiaBehaviour)
		{
			vuforiaBehaviour.RegisterVuforiaStartedCallback(loadDataset);
		}
				
	}

	private void loadDataset(){

		if(versionCounter == GD.BASE_VERSION_NO){
		
		} else if(GD._shouldLoadDataSet){
			Debug.Log("Version ::::::   " + versionCounter + "     :");

			_dataSetPathLOCAL = Application.persistentDataPath + "/versions/v" + versionCounter + "/";
			_dataSetName = "dsv" + versionCounter;
			_XMLFilePathLOCAL = _dataSetPathLOCAL +_dataSetName+".xml";
			versionCounter--;

			_LoadDownloadedDataSet();
		}
	}

	private void _LoadDownloadedDataSet() {
		
		Debug.Log("Loading DataSet into the system...");
		
		// get the object tracker:
		ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
		
		if (objectTracker != null)
		{
			// create the data sets:
			DataSet dataSet = objectTracker.CreateDataSet();
			
			// Load the local data sets:
			string dataSetPath =_XMLFilePathLOCAL;
			
			if (DataSet.Exists(dataSetPath, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
			{
				
				if (dataSet.Load(dataSetPath, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
				{
					// Remember the Active DataSets
					GD._currentDataSetName = _dataSetName;

					// Activate the data sets:
					objectTracker.ActivateDataSet(dataSet);
					
					StartCoroutine("_delayedCall"); 
				}
				

			}
			else
			{
				Debug.Log("The XML file is not reachable...");
			}
		}
		else
		{
			Debug.Log("ObjectTracker instance was not found...");
		}
	}

	private IEnumerator _delayedCall(){ 
		yield return new WaitForSeconds(1); 
		loadDataset();
	}


	void OnDestroy()
	{
		VuforiaAbstractBehaviour vuforiaBehaviour = (VuforiaAbstractBehaviour) FindObjectOfType(typeof(VuforiaAbstractBehaviour));
		
		if (vuforiaBehaviour)
		{
			vuforiaBehaviour.UnregisterVuforiaStartedCallback(loadDataset);
		}
	}
	
}
