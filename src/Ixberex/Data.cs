using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Marks that saved data has changed; the owner saves it on a later frame.
    /// </summary>
    public class DataDirtyRecorder
    {
        public bool isDirty;

        public void SetDirty()
        {
            isDirty = true;
        }
    }

    /// <summary>
    /// Base of saved data classes.
    /// </summary>
    public class IDataClass
    {
        private DataDirtyRecorder m_Recorder;

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public void SetDataDirty()
        {
            if (m_Recorder != null)
            {
                m_Recorder.SetDirty();
            }
        }

        /// <summary>
        /// Called after the data was read back from a save.
        /// </summary>
        public virtual void OnDataLoadFinish()
        {
        }
    }

    /// <summary>
    /// Holds one saved data class, as JSON under persistentDataPath. A missing or unreadable save
    /// gives new data.
    /// </summary>
    public class DataClassHandler<T> : IDataClass where T : IDataClass, new()
    {
        private static T s_Data;

        public static T data
        {
            get
            {
                if (s_Data == null)
                {
                    Load();
                }
                return s_Data;
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json"); }
        }

        private static void Load()
        {
            if (File.Exists(FilePath))
            {
                try
                {
                    s_Data = JsonMapper.ToObject<T>(File.ReadAllText(FilePath));
                }
                catch (Exception e)
                {
                    Log.e("Save unreadable, new data: " + e.Message);
                }
            }
            if (s_Data == null)
            {
                s_Data = new T();
            }
            else
            {
                s_Data.OnDataLoadFinish();
            }
        }

        public static void Save()
        {
            if (s_Data == null)
            {
                return;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonMapper.ToJson(s_Data));
        }

        /// <summary>
        /// Deletes the save; the next use of data is new.
        /// </summary>
        public static void ClearData()
        {
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            s_Data = null;
        }
    }
}
