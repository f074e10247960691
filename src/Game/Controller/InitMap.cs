using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Game.Model;
namespace Game.Controller
{
    /// <summary>
    /// Builds the enemy waves for the current level from the XML file
    /// Resources/Map/Map{Global.map}.
    /// </summary>
    public class InitMap
    {
        public static List<WaveModel> map1()
        {
            List<WaveModel> listwave = new List<WaveModel>();
            WaveModel wave = new WaveModel();
            List<EnemyModel> listen = new List<EnemyModel>();
            EnemyModel enemy = new EnemyModel();
            // Map 0 is treated as map 1.
            if (Global.map == 0)
            {
                Global.map = 1;
            }
            TextAsset xmlFile = Resources.Load("Map/Map" + Global.map) as TextAsset;
            // If the resource is missing, xmlFile is null and the Parse call throws.
            XDocument doc = XDocument.Parse(xmlFile.text);
            var config = doc.Element("Elements");
            var items = config.Elements("Wave");

            // loop through the waves
            foreach (var item in items)
            {
                wave = new WaveModel();
                listen = new List<EnemyModel>();

                // The map files write Time with a decimal point, whatever the player's culture.
                wave.time = float.Parse(item.Attribute("Time").Value, CultureInfo.InvariantCulture);
                var items1 = item.Elements("Enemy");//enemy
                foreach (var item1 in items1)
                {
                    enemy = initEnemy(int.Parse(item1.Attribute("State").Value), int.Parse(item1.Attribute("Step").Value));
                    listen.Add(enemy);
                }

                wave.enemy = listen;
                listwave.Add(wave);
            }
            // Holds at most 14 values. An enemyPos list with more than 14 entries throws
            // IndexOutOfRangeException, and fewer leaves the rest at 0.
            Global.initEnemy = new int[14];
            var items2 = config.Element("Total").Attribute("enemyPos").Value;
            string[] ar2 = items2.Split(',');
            for (int j = 0; j < ar2.Length; j++)
            {
                Global.initEnemy[j] = int.Parse(ar2[j]);
            }
            return listwave;
        }
        static EnemyModel initEnemy(int state, int step)
        {
            EnemyModel enemy = new EnemyModel {state = state, step = step };
            return enemy;
        }
    }
}
