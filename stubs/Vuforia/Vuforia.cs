// Stand-in for the Vuforia AR camera: data sets read from their XML, one target object a target, tracking set by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Vuforia
{
	public static class VuforiaUnity
	{
		public enum StorageType { STORAGE_ABSOLUTE }
	}

	/// <summary>Sits on the AR camera; calls the started callbacks at its Start.</summary>
	public class VuforiaAbstractBehaviour : MonoBehaviour
	{
		private readonly List<Action> _startedCallbacks = new List<Action>();

		public void RegisterVuforiaStartedCallback(Action callback) { _startedCallbacks.Add(callback); }
		public void UnregisterVuforiaStartedCallback(Action callback) { _startedCallbacks.Remove(callback); }

		void Start()
		{
			foreach (Action callback in _startedCallbacks.ToArray()) callback();
		}
	}

	public class VuforiaManager
	{
		public static VuforiaManager Instance { get; } = new VuforiaManager();
		public Transform ARCameraTransform { get { return ((VuforiaAbstractBehaviour)UnityEngine.Object.FindObjectOfType(typeof(VuforiaAbstractBehaviour))).transform; } }
	}

	public class Tracker { }

	public class TrackerManager
	{
		public static TrackerManager Instance { get; } = new TrackerManager();
		private readonly ObjectTracker _objectTracker = new ObjectTracker();
		private readonly StateManager _stateManager = new StateManager();

		public T GetTracker<T>() where T : Tracker { return _objectTracker as T; }
		public StateManager GetStateManager() { return _stateManager; }
	}

	public class DataSet
	{
		internal List<string> _targetNames = new List<string>();

		public static bool Exists(string path, VuforiaUnity.StorageType storageType) { return File.Exists(path); }

		/// <summary>Reads the ImageTarget names of the data set's XML.</summary>
		public bool Load(string path, VuforiaUnity.StorageType storageType)
		{
			if (!File.Exists(path)) return false;
			_targetNames = Regex.Matches(File.ReadAllText(path), "<ImageTarget[^>]*\\bname=\"([^\"]*)\"").Select(m => m.Groups[1].Value).ToList();
			return true;
		}
	}

	public class ObjectTracker : Tracker
	{
		public DataSet CreateDataSet() { return new DataSet(); }

		/// <summary>Makes one scene object a target, each with a TrackableBehaviour.</summary>
		public bool ActivateDataSet(DataSet dataSet)
		{
			foreach (string targetName in dataSet._targetNames)
			{
				GameObject go = new GameObject("ImageTarget");
				go.AddComponent<TrackableBehaviour>()._trackableName = targetName;
			}
			return true;
		}
	}

	public class StateManager
	{
		public IEnumerable<TrackableBehaviour> GetTrackableBehaviours() { return UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>(); }
		public IEnumerable<TrackableBehaviour> GetActiveTrackableBehaviours() { return GetTrackableBehaviours().Where(t => t.CurrentStatus == TrackableBehaviour.Status.TRACKED); }
	}

	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class Trackable
	{
		public string Name { get; internal set; }
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { UNKNOWN, NOT_FOUND, DETECTED, TRACKED }

		internal string _trackableName;
		private readonly List<ITrackableEventHandler> _handlers = new List<ITrackableEventHandler>();

		public string TrackableName { get { return _trackableName; } }
		public Trackable Trackable { get { return new Trackable { Name = _trackableName }; } }
		public Status CurrentStatus { get; private set; } = Status.NOT_FOUND;

		/// <summary>A new handler is told the current status at once.</summary>
		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			_handlers.Add(handler);
			handler.OnTrackableStateChanged(Status.UNKNOWN, CurrentStatus);
		}

		/// <summary>The host's track / lose: the camera finds or loses the active target of that name.</summary>
		public static bool SetTracked(string trackableName, bool tracked)
		{
			TrackableBehaviour target = UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>().FirstOrDefault(t => t.TrackableName == trackableName);
			if (target == null) return false;
			Status previous = target.CurrentStatus;
			target.CurrentStatus = tracked ? Status.TRACKED : Status.NOT_FOUND;
			foreach (ITrackableEventHandler handler in target._handlers.ToArray()) handler.OnTrackableStateChanged(previous, target.CurrentStatus);
			return true;
		}
	}

	/// <summary>Hides the target's own mesh in the real camera; the stand-in's targets have none.</summary>
	public class TurnOffBehaviour : MonoBehaviour { }
}
