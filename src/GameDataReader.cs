/*
 * Loads the game's level table and gun-store table from two XML text assets under Resources and
 * keeps them on one object that survives scene loads. Awake uses a static flag so the first
 * instance is kept and later copies destroy themselves. It then hands each asset's text to a
 * reader that walks the XML tree by position. Seasons hold series, series hold levels, and each
 * level or gun copies its fields from child elements matched by tag name. UIManager then searches
 * AllSeason by season name, series name and level number.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class GameDataReader : MonoBehaviour
{

    /// <summary>
    /// Filled in Awake and left null if the GameData asset is missing. Order follows the XML, so
    /// index 0 is the first season element.
    /// </summary>
    public List<Seasons> AllSeason;
    /// <summary>
    /// Filled the same way from the GunStore asset, with one entry per store element.
    /// </summary>
    public List<GunStore> AllGuns;

    TextAsset GameData;
    TextAsset GunStoreData;
    public GameDataReader()
    {

    }
    /// <summary>
    /// Static, so it outlives any one instance and is shared by every GameDataReader in the
    /// process. It records that a kept instance already exists.
    /// </summary>
    static bool isLoaded = false;
    void Awake()
    {
        if (!isLoaded)
        {
            isLoaded = true;
            // The first instance is kept across scene loads, so the parsed tables stay available
            // to later scenes.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroy is deferred to the end of the frame, so the loading below still runs on this
            // duplicate.
            Destroy(gameObject);
        }
        // The as cast yields null when the asset is missing or is not a TextAsset, and the null
        // checks below then skip that load.
        GameData = Resources.Load("CustomData/GameData") as TextAsset;
        GunStoreData = Resources.Load("CustomData/GunStore") as TextAsset;
        if (GameData != null)
        {
            ReadingSeason(GameData.text);
        }
        if (GunStoreData != null)
        {
            ReadingGunStore(GunStoreData.text);
        }
    }

    void ReadingSeason(string file)
    {

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(file);
        // doc.LastChild is the document's last top-level node, normally the root element after any
        // XML declaration. Its last child is the container whose child nodes are read as seasons.
        XmlNode rootNode = doc.LastChild.LastChild;
        AllSeason = new List<Seasons>();
        for (int k = 0; k < rootNode.ChildNodes.Count; k++)
        {
            XmlNode SeasonDataNode = rootNode.ChildNodes.Item(k);
            Seasons temp = new Seasons(SeasonDataNode);
            // Logs each season's name to the Unity console as it is parsed.
            print(temp.Name);
            AllSeason.Add(temp);
        }
    }
    void ReadingGunStore(string file)
    {

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(file);
        // Same layout as the season file: the last child of the last top-level node holds one
        // child node per store.
        XmlNode rootNode = doc.LastChild.LastChild;
        AllGuns = new List<GunStore>();
        for (int k = 0; k < rootNode.ChildNodes.Count; k++)
        {
            AllGuns.Add(new GunStore(rootNode.ChildNodes.Item(k)));
        }
    }
    /// <summary>
    /// Serializable lets Unity show and save these lists in the Inspector as part of AllGuns. A
    /// store's Name is its element's tag name, and each child node becomes one MyGuns.
    /// </summary>
    [Serializable]
    public class GunStore
    {
        public string Name;
        public List<MyGuns> listOfGuns;

        public GunStore(XmlNode StoreNode)
        {
            listOfGuns = new List<MyGuns>();
            Name = StoreNode.Name;
            for (int i = 0; i < StoreNode.ChildNodes.Count; i++)
            {
                XmlNode gunNode = StoreNode.ChildNodes.Item(i);
                listOfGuns.Add(new MyGuns(gunNode));
            }

        }
    }
    [Serializable]
    public class MyGuns
    {
        public string Name;
        public string PriceType;
        public int Price;
        public int Clip;
        public int Accuracy;
        public int Damage;
        public int Range;
        /// <summary>
        /// Copies each recognised child element by tag name. Unknown tags are ignored, a missing
        /// tag leaves the field at null or 0, and a repeated tag keeps the last value. int.Parse
        /// throws on non-numeric text, which aborts the whole load in Awake.
        /// </summary>
        public MyGuns(XmlNode gunNode)
        {

            for (int j = 0; j < gunNode.ChildNodes.Count; j++)
            {
                XmlNode node = gunNode.ChildNodes.Item(j);

                if (node.Name.Equals("name"))
                {
                    Name = node.InnerText;
                }
                else if (node.Name.Equals("price_value"))
                {
                    Price = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("price_type"))
                {
                    PriceType = node.InnerText;
                }
                else if (node.Name.Equals("clip"))
                {
                    Clip = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("accuracy"))
                {
                    Accuracy = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("damage"))
                {
                    Damage = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("range"))
                {
                    Range = int.Parse(node.InnerText);
                }

            }

        }
    }
    [Serializable]
    public class Seasons

    {
        public string Name;
        public List<Series> listOfSeries;
        /// <summary>
        /// Name is the element's tag name. Only the children of its last child node are read as
        /// series, so any earlier children of a season element are skipped.
        /// </summary>
        public Seasons(XmlNode SeasonDataNode)
        {
            listOfSeries = new List<Series>();
            Name = SeasonDataNode.Name;
            for (int i = 0; i < SeasonDataNode.LastChild.ChildNodes.Count; i++)
            {
                XmlNode seriesNode = SeasonDataNode.LastChild.ChildNodes.Item(i);
                listOfSeries.Add(new Series(seriesNode));
            }
        }
        /// <summary>
        /// The id is a list position, not a value from the data: 0 is the first series element, and
        /// an out-of-range id throws ArgumentOutOfRangeException.
        /// </summary>
        public Series getSeriesWithID(int id)
        {
            return listOfSeries[id];
        }

    }
    [Serializable]
    public class Series
    {
        public string Name;
        public List<Levels> listOfLevels;

        public Series(XmlNode seriesNode)
        {
            listOfLevels = new List<Levels>();
            Name = seriesNode.Name;
            // Levels sit under the series element's last child, one level per child node.
            seriesNode = seriesNode.LastChild;
            for (int i = 0; i < seriesNode.ChildNodes.Count; i++)
            {
                XmlNode levelDataNode = seriesNode.ChildNodes.Item(i);
                listOfLevels.Add(new Levels(levelDataNode));
            }
        }
        /// <summary>
        /// Indexes by position from 0, so id 0 returns the level listed first, whatever its
        /// levelNo. DrawUI matches on levelNo instead.
        /// </summary>
        public Levels getLevelsWithId(int id)
        {
            return listOfLevels[id];
        }

    }
    [Serializable]
    public class Levels
    {
        public string Objective;
        public string Weather;
        public float LevelTime;
        public int levelNo;
        public string Special_target;
        public string Attitude;
        public int GoldReward;
        public int CashReward;
        public int Xp;

        public string Gun;

        public int Allosaurus;
        public int T_rex;
        public int Compsogn;
        public int Triceratops;
        public int Parasaurolophus;


        public int Tirano;
        public int Spino;
        public int Bronto;
        public int Carnot;



        /// <summary>
        /// Same matching as MyGuns: tags are compared case-sensitively, unmatched tags are ignored
        /// and the last duplicate wins. Dinosaur counts stay 0 when their tag is absent.
        /// </summary>
        public Levels(XmlNode levelDataNode)
        {
            for (int j = 0; j < levelDataNode.ChildNodes.Count; j++)
            {
                XmlNode node = levelDataNode.ChildNodes.Item(j);

                if (node.Name.Equals("number"))
                {
                    levelNo = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("objective"))
                {
                    Objective = node.InnerText;
                }
                else if (node.Name.Equals("reward_gold"))
                {
                    GoldReward = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("reward_cash"))
                {
                    CashReward = int.Parse(node.InnerText);
                }

                else if (node.Name.Equals("gun"))
                {
                    Gun = node.InnerText;
                }
                else if (node.Name.Equals("weather"))
                {
                    Weather = node.InnerText;
                }
                else if (node.Name.Equals("xp"))
                {
                    Xp = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("time"))
                {
                    // The invariant culture makes a time such as 90.5 parse with a dot on every
                    // device locale, whereas the int fields here use the current culture.
                    LevelTime = float.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (node.Name.Equals("special"))
                {
                    Special_target = node.InnerText;
                }
                else if (node.Name.Equals("attitude"))
                {
                    Attitude = node.InnerText;
                }
                else if (node.Name.Equals("Allosaurus"))
                {
                    Allosaurus = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("T_rex"))
                {
                    T_rex = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("Compsogn"))
                {
                    Compsogn = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("Triceratops"))
                {
                    Triceratops = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("Parasaurolophus"))
                {
                    Parasaurolophus = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("Tirano"))
                {
                    Tirano = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("Spino"))
                {
                    Spino = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("Carnot"))
                {
                    Carnot = int.Parse(node.InnerText);
                }
                else if (node.Name.Equals("Bronto"))
                {
                    Bronto = int.Parse(node.InnerText);
                }

            }

        }
    }
}
