/*
 * Stores one object as JSON in a single file under the persistent data folder. Debug builds use a
 * separate file.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace _Game.Scripts.InGame.Cosmetic.SaveLoad
{
    public class CosmeticLocalDiskSaveManager
    {
        public void Save<T>(T data)
        {
            string json = JsonConvert.SerializeObject(data);
            // Creates the PlayerData folder first, because WriteAllText fails when the folder is
            // missing.
            Directory.CreateDirectory(Path.GetDirectoryName(GetInGameSaveDataPath()));
            File.WriteAllText(GetInGameSaveDataPath(), json);
        }

        /// <summary>
        /// Before the first save there is no file, and a T with default values comes back.
        /// </summary>
        public T Load<T>()
        {
            // Falls back to an empty JSON object, which Json.NET turns into a T with default field
            // values.
            string result = File.Exists(GetInGameSaveDataPath()) ? File.ReadAllText(GetInGameSaveDataPath()) : "{}";
            JObject jdata = JObject.Parse(result);

            T data = JsonConvert.DeserializeObject<T>(result);

            return data;
        }

        /// <summary>
        /// Every T shares this one path, so saving a different type overwrites the same file.
        /// </summary>
        public virtual string GetInGameSaveDataPath()
        {
            string debugString = "";

            if (UnityEngine.Debug.isDebugBuild)
            {
                debugString = "Debug";
            }

            // Example: a debug build uses PlayerData/DebugDatas.json, and a release build uses
            // PlayerData/Datas.json.
            return String.Format("{0}/{1}Datas.json", Application.persistentDataPath + "/PlayerData", debugString);
        }
    }
}
