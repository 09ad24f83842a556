/*
 * Maps a root XML element that carries one integer version number.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRootAttribute("VOServerVersionXML")]
[System.Serializable]
public class VOServerVersionXML
{
    [XmlElement("version", IsNullable = false)]
    public int _version;
}
