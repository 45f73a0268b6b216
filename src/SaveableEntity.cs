/*
 * Marks an object whose ISaveable components the save system writes and restores. Its id is the
 * one set in the inspector, or else the object's place in the scene's hierarchy when it woke, so
 * that objects destroyed during play change no other entity's id.
 */
using System;
using UnityEngine;

namespace SaveLoadSystem
{
    public class SaveableEntity : MonoBehaviour
    {
        [SerializeField]
        private string id;

        private string placeWhenWoken;

        public string Id
        {
            get
            {
                if (!string.IsNullOrEmpty(id))
                {
                    return id;
                }
                return placeWhenWoken ?? Place();
            }
        }

        private void Awake()
        {
            placeWhenWoken = Place();
        }

        private string Place()
        {
            string path = "";
            for (Transform t = transform; t != null; t = t.parent)
            {
                path = "/" + t.name + (t.parent != null ? "#" + t.GetSiblingIndex() : "") + path;
            }
            return path;
        }

        [Serializable]
        public struct Vector3Data
        {
            public float x, y, z;

            public Vector3Data(Vector3 vector)
            {
                x = vector.x;
                y = vector.y;
                z = vector.z;
            }

            public Vector3 ToVector3()
            {
                return new Vector3(x, y, z);
            }
        }
    }
}
