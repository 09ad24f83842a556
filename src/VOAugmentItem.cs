/*
 * Describes one augment entry that XmlSerializer reads from and writes to the mapping XML.
 */
using System.Xml.Serialization;

[System.Serializable]
public class VOAugmentItem
{
    [XmlAttribute("name")]
    public string _name;

    [XmlAttribute("dsname")]
    public string _dataSetName;

    [XmlAttribute("abname")]
    public string _assetBundleName;

    [XmlAttribute("abprefab")]
    public string _assetBundlePrefab;

    [XmlElement("itemMetaData")]
    public string _itemMetaData = string.Empty;

    /// <summary>
    /// Read and written as the enum member name, such as PREFAB_INFO.
    /// </summary>
    [XmlAttribute("type")]
    public AugmentItemType _type;
}
