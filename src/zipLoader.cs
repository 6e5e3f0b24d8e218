/*
 * Packs a string-to-string dictionary into a password-protected zip, one entry per key, and reads
 * such zips back into the shared loaded dictionary. The bytes travel either to a server through
 * WWW form requests or into PlayerPrefs as Base64. The password is built from a fixed prefix and
 * the supplied id, so the same id must be used to read data that was written with it. The flags
 * working and doneNorm and the fields errorText and loaded are instance state overwritten by each
 * operation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mimenia.SDK.Networking;
using Pathfinding;
using Pathfinding.Ionic.Zip;
using UnityEngine; 
using Mimenia.SDK; 
using Mimenia.SDK.Tools;
using Random = UnityEngine.Random;
using System.Text;

public class zipLoader
{
    private const float LOADING_TIMEOUT = 10;
    public bool working, doneNorm;
    public Dictionary<string, string> loaded = new Dictionary<string, string>();
    public string errorText = string.Empty;
    private static readonly string bp = "<zip-password-prefix>";
 
    public zipLoader()
    {

    }

    /// <summary>
    /// Clears loaded and then fills it with each entry decoded as UTF-8. Names lose every ".txt"
    /// occurrence, e.g. "stats.txt" becomes "stats", and a later entry with the same resulting name
    /// overwrites an earlier one. Always returns true; a read failure surfaces as an exception.
    /// </summary>
    public bool LoadZip(byte[] pData, string FBID)
    {
        Stream s = new MemoryStream();
        BinaryWriter BW = new BinaryWriter(s);
        BW.Write(pData);
        BW.Flush();
        s.Position = 0;
        s.Seek(0, SeekOrigin.Begin);
        ZipInputStream ZIS = new ZipInputStream(s);
        ZIS.Password = bp + FBID + ";";
        loaded.Clear();
        ZipEntry ZE = ZIS.GetNextEntry();
        byte[] dataBuffer = new byte[4096];
        while (ZE != null)
        {
            string _name = ZE.FileName;
            Stream unzipped = new MemoryStream();
            StreamUtils.Copy(ZIS, unzipped, dataBuffer);
            unzipped.Position = 0;
            unzipped.Seek(0, SeekOrigin.Begin);
            byte[] entryBytes = new byte[unzipped.Length];
            unzipped.Read(entryBytes, 0, (int)unzipped.Length);
            var strValue = System.Text.Encoding.UTF8.GetString(entryBytes);
            loaded[_name.Replace(".txt", string.Empty)] = strValue;  
            unzipped.Dispose();
            ZE = ZIS.GetNextEntry();
        }
        s.Dispose(); 
        return true;
    }

    public IEnumerator save(string baseURL, string pUserID, Dictionary<string, string> pData, MessageArgs pParams)
    {
        doneNorm = false;
        byte[] pFileRAW = getZip(pUserID, pData);
        WWWForm pForm = ServerDataTransfer.makeRequest(ServerModeName.SAVE, pParams);
        pForm.AddBinaryData("file", pFileRAW);
        WWW www = new WWW(baseURL, pForm);
        yield return www;
        // errorText is set only on failure and is not cleared on success.
        if (!string.IsNullOrEmpty(www.error))
        {
            errorText = www.error;
        }
        else
        {
            doneNorm = true; 
        }
    }

    public IEnumerator Load(string pUrl, string FBID)
    {
        float loadingTime = 0f;
        working = true;
        loaded.Clear();
        var pParams = new MessageArgs();
        pParams.Add(StoreParamName.USER_ID, FBID); 
        WWW www = new WWW(pUrl, ServerDataTransfer.makeRequest(ServerModeName.LOAD, pParams));
        yield return www; 
        while (!www.isDone && loadingTime < LOADING_TIMEOUT)
        {
            loadingTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        doneNorm = false;
        if (!string.IsNullOrEmpty(www.error))
        {
            errorText = www.error;
            loaded.Clear();
            working = false;
        }
        else if (www.text == "-")
        {
            errorText = www.error;
            doneNorm = true; 
            loaded.Clear();
            working = false;
        }
        else if (www.text == "+")
        {
            working = false;
            yield break;
        }
        else
        {  
            doneNorm = LoadZip(www.bytes, FBID);
            working = false;
        }
    }

    /// <summary>
    /// Keys become entry names and null values become empty entries; Zip64 is disabled. A trailing
    /// "_fix" entry holding "fix" is always added, so after a round trip through LoadZip, loaded
    /// also contains "_fix".
    /// </summary>
    public byte[] getZip(string fbID, Dictionary<string, string> pData)
    {
        MemoryStream cf = new MemoryStream();
        var zip = new ZipOutputStream(cf);
        zip.CompressionLevel = Pathfinding.Ionic.Zlib.CompressionLevel.BestCompression;
        zip.EnableZip64 = Zip64Option.Never;
        zip.Password = bp + fbID + ";";
        foreach (var _pair in pData)
        {
            var str = _pair.Value ?? string.Empty;
            zip.PutNextEntry(_pair.Key);
            var _stg = new MemoryStream();
            byte[] _b = System.Text.Encoding.UTF8.GetBytes(str);
            _stg.Write(_b, 0, _b.Length);
            _stg.Position = 0;
            StreamUtils.Copy(_stg, zip, new byte[4096]);
            _stg.Close();
        }
        zip.PutNextEntry("_fix");
        var _stg1 = new MemoryStream();
        byte[] _b1 = System.Text.Encoding.UTF8.GetBytes("fix");
        _stg1.Write(_b1, 0, _b1.Length);
        _stg1.Position = 0;
        StreamUtils.Copy(_stg1, zip, new byte[4096]);
        _stg1.Close();
        
        cf.Position = 0;
        BinaryReader BR = new BinaryReader(cf);
        byte[] bytesToSend = BR.ReadBytes((int)cf.Length);
        zip.Close();
        cf.Close();
        return bytesToSend;
    }
    
    public void saveToPref(string fbID, Dictionary<string, string> pData,string _key = "data")
    {
        byte[] bytesToSend = getZip(fbID, pData);
        // The zip bytes are Base64-encoded because PlayerPrefs stores them as a string.
        PlayerPrefs.SetString(_key, System.Convert.ToBase64String(bytesToSend));
    }
    
    public Dictionary<string, string> loadFromPref(string fbID, string _key = "data")
    {
        if (PlayerPrefs.HasKey(_key))
        {
            byte[] data = System.Convert.FromBase64String(PlayerPrefs.GetString(_key));
            doneNorm = LoadZip(data, fbID);
            working = false;
        }
        else
        {
            loaded.Clear();
            doneNorm = false;
            working = false;
        }
        // Returns the shared loaded instance itself, so a later load or Decode clears and refills
        // the dictionary a caller is holding.
        return loaded;
    }

    public Dictionary<string, string> Decode(string _data, string _fbId)
    {
        byte[] data = System.Convert.FromBase64String(_data);
        doneNorm = LoadZip(data, _fbId);
        working = false;
        return loaded;
    }
}
