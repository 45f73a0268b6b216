/*
 * Writes the state of every saveable object to one file and hands it back on load. Each
 * SaveableEntity is found by its id, and each ISaveable component on it by its type name; the
 * states are the components' own [Serializable] structs, kept with their types in the file.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace SaveLoadSystem
{
    public interface ISaveable
    {
        object SaveState();
        void LoadState(object state);
        bool NeedsToBeSaved();
        bool NeedsReinstantiation();
        void GotAddedAsChild(GameObject obj, GameObject hisParent);
        void PostInstantiation(object state);
    }

    public static class SaveLoadSystem
    {
        public static string fileName = "SaveGame.json";

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto
        };

        static string SavePath => Path.Combine(Application.persistentDataPath, fileName);

        public static void SaveNew()
        {
            var saveData = new Dictionary<string, Dictionary<string, object>>();

            foreach (KeyValuePair<string, SaveableEntity> entity in FindEntities())
            {
                var states = new Dictionary<string, object>();
                foreach (ISaveable saveable in entity.Value.GetComponents<ISaveable>())
                {
                    if (saveable.NeedsToBeSaved())
                    {
                        states[saveable.GetType().ToString()] = saveable.SaveState();
                    }
                }
                if (states.Count > 0)
                {
                    saveData[entity.Key] = states;
                }
            }

            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(SavePath, JsonConvert.SerializeObject(saveData, Formatting.Indented, settings));
        }

        public static void Load()
        {
            if (!File.Exists(SavePath))
            {
                return;
            }

            var saveData = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(File.ReadAllText(SavePath), settings);

            foreach (KeyValuePair<string, SaveableEntity> entity in FindEntities())
            {
                if (!saveData.TryGetValue(entity.Key, out Dictionary<string, object> states))
                {
                    continue;
                }
                foreach (ISaveable saveable in entity.Value.GetComponents<ISaveable>())
                {
                    if (states.TryGetValue(saveable.GetType().ToString(), out object state))
                    {
                        saveable.LoadState(state);
                    }
                }
            }
        }

        // The scene is built the same way each time, so an entity's place in it names it; a second
        // entity with the same place gets a counter.
        static Dictionary<string, SaveableEntity> FindEntities()
        {
            var entities = new Dictionary<string, SaveableEntity>();
            foreach (SaveableEntity entity in Object.FindObjectsOfType<SaveableEntity>(true))
            {
                string id = entity.Id;
                for (int i = 1; entities.ContainsKey(id); i++)
                {
                    id = entity.Id + "~" + i;
                }
                entities.Add(id, entity);
            }
            return entities;
        }
    }
}
