/*
 * Maps level experience data from XML, where each Level pairs a level attribute with its NextEXP
 * element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class Level
{
    [XmlAttribute("level")]
    public int level;
    [XmlElement("NextEXP")]
    public int nextLevel;
}

[XmlRoot("LevelEXPData")]
public class LevelEXPData
{
    [XmlArray("Levels")]
    [XmlArrayItem("Level")]
    public List<Level> levelNextExpData = new List<Level>();

    public static LevelEXPData Load()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(LevelEXPData));
        // The file is read from a fixed path under Application.dataPath, with DTDs prohibited and
        // no resolver for external resources.
        FileStream stream = new FileStream(Application.dataPath + "/Resource/Level Data/LevelEXPData.xml", FileMode.Open);

        XmlReaderSettings settings = new XmlReaderSettings();
        settings.DtdProcessing = DtdProcessing.Prohibit;
        settings.XmlResolver = null;
        LevelEXPData container = serializer.Deserialize(XmlReader.Create(stream, settings)) as LevelEXPData;
        stream.Close();
        return container;
    }

}
