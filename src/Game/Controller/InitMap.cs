/*
 * Builds the wave list for the current map from an XML TextAsset under Resources/Map and fills
 * Global.initEnemy from the same file. Each Wave element becomes a WaveModel holding its Time and
 * one EnemyModel per Enemy child, in document order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Game.Model;
namespace Game.Controller
{
    public class InitMap
    {
        public static List<WaveModel> getWaves()
        {
            List<WaveModel> waves = new List<WaveModel>();
            // A map of 0 is loaded as map 1, and Global.map is changed to 1 as well.
            if (Global.map == 0)
            {
                Global.map = 1;
            }
            TextAsset xmlFile = Resources.Load("Map/Map" + Global.map) as TextAsset;
            XDocument doc = XDocument.Parse(xmlFile.text);
            var config = doc.Element("Elements");
            var waveItems = config.Elements("Wave");

            // loop through the waves
            foreach (var waveItem in waveItems)
            {
                WaveModel wave = new WaveModel();
                List<EnemyModel> enemies = new List<EnemyModel>();

                // The map files write Time with a decimal point, whatever the player's culture.
                wave.time = float.Parse(waveItem.Attribute("Time").Value, CultureInfo.InvariantCulture);
                var enemyItems = waveItem.Elements("Enemy");
                foreach (var enemyItem in enemyItems)
                {
                    enemies.Add(initEnemy(int.Parse(enemyItem.Attribute("State").Value), int.Parse(enemyItem.Attribute("Step").Value)));
                }

                wave.enemy = enemies;
                waves.Add(wave);
            }
            // The array always has 14 entries, filled from the comma list in Total; "3,0,2" sets
            // the first three and leaves the rest 0, and more than 14 values throws.
            Global.initEnemy = new int[14];
            string[] enemyPos = config.Element("Total").Attribute("enemyPos").Value.Split(',');
            for (int j = 0; j < enemyPos.Length; j++)
            {
                Global.initEnemy[j] = int.Parse(enemyPos[j]);
            }
            return waves;
        }
        static EnemyModel initEnemy(int state, int step)
        {
            return new EnemyModel {state = state, step = step };
        }
    }
}
