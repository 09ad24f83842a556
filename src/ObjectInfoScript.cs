/*
 * Holds a title, a description and a show-info flag for an object.
 */
using UnityEngine;


public class ObjectInfoScript : MonoBehaviour
{
    public string _titel;
    [TextArea(0, 5)]
    public string _description;
    public bool _canShowInfo;
    public void turnOnButton()
    {
    }
}
