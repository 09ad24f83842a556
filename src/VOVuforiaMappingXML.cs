/*
 * Holds a mapping document's version, its size text and its item list; Merge and Clear let one
 * instance gather items from several documents.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


[XmlRootAttribute("VuforiaMappingXML")]
[System.Serializable]
public class VOVuforiaMappingXML
{
    [XmlElement("version", IsNullable = false)]
    public string _version;

    [XmlElement("size", IsNullable = false)]
    public string _size;

    [XmlArray("AugmentItemList")]
    [XmlArrayItem("AugmentItem")]
    public List<VOAugmentItem> _items;

    public void Merge(VOVuforiaMappingXML newMappingXML)
    {
        if (_items == null)
            _items = new List<VOAugmentItem>();

        // Items are appended in order, with no check for duplicates.
        _items.AddRange(newMappingXML._items);
    }

    public void Clear()
    {
        if(_items != null)
        _items.Clear();
    }
}
