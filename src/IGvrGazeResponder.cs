using UnityEngine;

/// <summary>
/// Members take no arguments, so implementers keep track of their own gaze state.
/// </summary>
public interface IGvrGazeResponder
{
    /// <summary>
    /// Event that is called when the user gazes onto an object.
    /// </summary>
    void OnGazeEnter();

    /// <summary>
    /// Event that is called when the user gazes off of an object.
    /// </summary>
    void OnGazeExit();

    /// <summary>
    /// Event that is called when the user triggers input with that is currently gazing at an object.
    /// </summary>
    void OnGazeTrigger();
}
