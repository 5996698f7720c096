/*
 * Keeps save values keyed by SaveDataKeys in a dictionary and stores it as one BinaryFormatter
 * file, save_data.bin, under Application.persistentDataPath. On awake, initSaveData loads the file
 * once; if the file is missing, it creates the directory and writes an empty dictionary. After
 * that, SetValue and GetValue work only in memory, and nothing reaches disk until Save is called.
 * Serialization uses IPEndPointSurrogate, and loading limits types through KnownTypesBinder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Valdemex.Util;
using UnityEngine;

namespace UNOSave {
    public class SaveData:SimpleSingleton<SaveData> {
        private const string m_SaveFileName = "save_data.bin";
        [SerializeField]
        private Dictionary<SaveDataKeys, object> m_SaveDataDic;
        /// <summary>
        /// Makes initSaveData read the file at most once per instance.
        /// </summary>
        [NonSerialized]
        private bool m_isInitSaveData;

        protected override void OnAwake()
        {
            base.OnAwake();

            initSaveData();
        }

        private string getSaveFileDirectiry() {
            return Application.persistentDataPath;
        }

        private string getSaveFilePath() {
            return getSaveFileDirectiry() + "/" + m_SaveFileName;
        }

        private bool isFileExists(string _fileName) {
            return File.Exists(_fileName);
        }

        private bool isDirectiryExists(string _directiryName) {
            return Directory.Exists(_directiryName);
        }

        private void createFile(string _fileName) {
            if(!isFileExists(_fileName)) {
                File.Create(_fileName);
            }
        }

        private void createDirectiry(string _directiryName) {
            if(!isDirectiryExists(_directiryName)) {
                Directory.CreateDirectory(_directiryName);
            }
        }

        private byte[] serializeObject(object _serializeObject) {
            byte[] result = null;

            IFormatter formatter = new BinaryFormatter();
            formatter.SurrogateSelector = IPEndPointSurrogate.Selector;
            MemoryStream serializerStream = new MemoryStream();
            formatter.Serialize(serializerStream, _serializeObject);
            // Serialize leaves the position at the end, so without rewinding, Read would copy
            // nothing into the result.
            serializerStream.Position = 0;
            result = new byte[serializerStream.Length];
            serializerStream.Read(result, 0, (int)serializerStream.Length);
            serializerStream.Flush();
            serializerStream.Close();

            return result;
        }

        /// <summary>
        /// Any exception from Deserialize propagates; initSaveData does not catch it, so it escapes
        /// OnAwake.
        /// </summary>
        private object deserializeObject(byte[] _serializeObjectBuffer) {
            object result = null;
            IFormatter formatter = new BinaryFormatter();
            formatter.SurrogateSelector = IPEndPointSurrogate.Selector;
            formatter.Binder = GallaNix.KnownTypesBinder.Instance;
            MemoryStream deserializerStream = new MemoryStream(_serializeObjectBuffer);
            result = formatter.Deserialize(deserializerStream);
            deserializerStream.Flush();
            deserializerStream.Close();
            return result;
        }

        private void initSaveData() {
            if(!m_isInitSaveData) {
                if(isFileExists(getSaveFilePath())) {
                    //从文件流中读出存档信息
                    //打开文件读出二进制流
                    FileStream fileReadStream = new FileInfo(getSaveFilePath()).OpenRead();
                    //正在打开的文件流大小
                    byte[] binaryStreamBuffer = new byte[fileReadStream.Length];
                    //使用流读取
                    fileReadStream.Read(binaryStreamBuffer, 0, (int)fileReadStream.Length);
                    fileReadStream.Flush();
                    fileReadStream.Close();
                    // The as-cast gives null if the file held some other type, leaving
                    // m_SaveDataDic null.
                    m_SaveDataDic = deserializeObject(binaryStreamBuffer) as Dictionary<SaveDataKeys, object>;
                }
                else {
                    //存档方式是使用二进制数据写入文件：文件路径加文件名扩展名称，
                    //如果存档文件夹还没有创建则创建
                    //将存档对象转换成二进制流：newSave=>保存玩家状态
                    createDirectiry(getSaveFileDirectiry());
                    m_SaveDataDic = new Dictionary<SaveDataKeys, object>();
                    // Writes the empty dictionary at once, so the file exists from the first run.
                    Save();

                }
                m_isInitSaveData = true;
            }
        }

        public void Save() {
            // Rewrites the whole file: FileMode.Create truncates any existing file, so the file
            // then holds exactly the current dictionary.
            MemoryStream newsave = new MemoryStream(serializeObject(m_SaveDataDic));
            //打开或创建文件并向其中写入
            FileStream fileWriteStream = new FileStream(getSaveFilePath(), FileMode.Create);
            newsave.WriteTo(fileWriteStream);
            newsave.Flush();
            newsave.Close();
            fileWriteStream.Flush();
            fileWriteStream.Close();
        }

        /// <summary>
        /// A null value is ignored, so a key cannot be cleared this way; any other value adds or
        /// replaces the entry, in memory only.
        /// </summary>
        public void SetValue(SaveDataKeys _saveKey, object _saveValue) {
            if(_saveValue != null) {
                if(m_SaveDataDic.ContainsKey(_saveKey)) {
                    m_SaveDataDic[_saveKey] = _saveValue;
                }
                else {
                    m_SaveDataDic.Add(_saveKey, _saveValue);
                }
            }
        }

        /// <summary>
        /// Returns _defaultValue when the key is absent or its stored value is null, e.g.
        /// GetValue(key, 0) on a fresh save gives 0; callers cast the object themselves.
        /// </summary>
        public object GetValue(SaveDataKeys _saveKey, object _defaultValue = null) {
            object result = null;
            if(m_SaveDataDic.ContainsKey(_saveKey)) {
                result = m_SaveDataDic[_saveKey];
            }

            if(result == null) {
                result = _defaultValue;
            }

            return result;
        }
    }
}
