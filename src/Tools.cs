/*
 * Static helpers shared across the game. They cover file and path handling under
 * Application.persistentDataPath, decryption of textures, audio and note data through FileEncoder,
 * number parsing and digit extraction, and log strings. They also give lookup-or-create access to
 * scene objects such as popups and the image loader. LOCAL_PATH is filled lazily by
 * GetDefaultLocalPath, so InitTools need not be called first. The network helpers switch the
 * global patcher and client manager objects held in GameDefine on and off.
 */
using UnityEngine;
using System;

public class Tools
{
    public static GameObject g_goHSP = null;

    private static string LOCAL_PATH = string.Empty;
    
    public static void PauseHSP()
    {
    }

    public static void ResumeHSP()
    {
    }

    public static Texture2D GetTextureFromEncodedByte(Byte[] data)
    {
        Byte[] b = FileEncoder.DecryptByte(data);
        // LoadImage replaces the placeholder size and format with those of the decoded image
        // bytes.
        Texture2D image = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        image.LoadImage(b);
        return image;
    }

    public static string GetDecryptedAudioFile(string strFile)
    {
        strFile = strFile.Replace("file://", string.Empty);
        string strNewFile = GetDefaultLocalPath() + "/data.mp3";

        FileEncoder.DecryptFile(strFile, strNewFile);
        strNewFile = "file://" + strNewFile;
        return strNewFile;
    }

    public static string GetDecryptedNoteFile(string strFile)
    {
        strFile = strFile.Replace("file://", string.Empty);
        // Unlike the audio helper, this returns a plain file path without the prefix.
        string strNewFile = GetDefaultLocalPath() + "/Note.dat";

        FileEncoder.DecryptFile(strFile, strNewFile);
        return strNewFile;
    }

    public static void RemoveFile(string strFile)
    {
        strFile = strFile.Replace("file://", string.Empty);
        System.IO.File.Delete(strFile);
    }

    public static string GetGameID(string strNick, string strTime)
    {
        return strNick + "_" + strTime;
    }

    public static string GetGameLog(int musicID, int level, int key, int score, int maxCombo, int rank)
    {
        // Example: music 12, level 1, key 2, score 900, combo 50, rank 3 gives
        // "_M:12__normal_5_S:900_C:50_R:3". A level or key outside 0 to 2 adds nothing for that
        // part.
        string strGameInfo = "_M:" + musicID + "_";

        switch (level)
        {
            case 0: strGameInfo += "_easy_"; break;
            case 1: strGameInfo += "_normal_"; break;
            case 2: strGameInfo += "_hard_"; break;
        }

        switch (key)
        {
            case 0: strGameInfo += "2"; break;
            case 1: strGameInfo += "4"; break;
            case 2: strGameInfo += "5"; break;
        }

        strGameInfo += "_S:" + score + "_C:" + maxCombo + "_R:" + rank;
        return strGameInfo;
    }

    public static void HideMediaFile()
    {
        string path = GetDefaultLocalPath();

        int nPhoneIndex = path.LastIndexOf("/");
        int nWindowIndex = path.LastIndexOf("\\");

        int nMax = nWindowIndex;

        if (nPhoneIndex > nWindowIndex)
        {
            nMax = nPhoneIndex;
        }

        // Cutting at the last separator of either kind puts the empty .nomedia marker, which
        // Android media scanners honour, in the parent of the data folder.
        string subPath = path.Substring(0, nMax);

        path = subPath + "/.nomedia";

        if (System.IO.File.Exists(path))
        {
            return;
        }

        CheckDirectory(path);

        // Only the file's existence matters, so the stream is closed empty.
        System.IO.FileStream stream = SafeOpenFile(path);
        stream.Flush();
        stream.Close();
    }

    public static int GetIntVal(string strVal)
    {
        int nRet = 0;

        // Plain integers parse first, with the current culture. Otherwise the text is parsed as an
        // invariant-culture float that allows thousands separators, then rounded to nearest with
        // ties to even: "1,234.6" gives 1235 and "2.5" gives 2. Text that parses as neither
        // returns 0; a float outside the int range throws OverflowException.
        if (int.TryParse(strVal, out nRet))
        {
            return nRet;
        }

        float fRet;

        if (float.TryParse(strVal, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out fRet))
        {
            return System.Convert.ToInt32(fRet);
        }

        return 0;
    }

    public static string FormatNumber(int val)
    {
        System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-us");
        // "N0" with en-US groups thousands with commas and drops decimals: 1234567 becomes
        // "1,234,567".
        return val.ToString("N0", cultureInfo);
    }

    public static void SetTouch()
    {
    }
    
	public static void Activate(Transform obj, bool bActive)
	{
		// Passing true includes inactive descendants, and the array also holds obj itself, so the
		// root is switched too.
		Transform[] arChildren = obj.GetComponentsInChildren<Transform>(true);
		
		for(int i=0; i < arChildren.Length; ++i)
		{
			arChildren[i].active = bActive;
		}
	}

    public static string SafeTrim(string strVal)
    {
        string strRet = strVal.Trim();

        // Trim only clears the ends; these replacements also remove newlines and tabs inside the
        // string, so "a\tb\n" becomes "ab".
        strRet = strRet.Replace("\n", string.Empty);
        strRet = strRet.Replace("\r", string.Empty);
        strRet = strRet.Replace("\t", string.Empty);

        return strRet;
    }

    public static PopupPlay GetPopupPlay()
    {
        // The popup is found by object name; if none is found, the prefab is instantiated and
        // renamed so that later lookups by name match the copy.
        GameObject obj = GameObject.Find("PopupPlay");

        if (obj == null)
        {
            obj = (GameObject)GameObject.Instantiate(Resources.Load("Common/PrefPopupPlay", typeof(GameObject)));
            obj.name = "PopupPlay";
        }

        return (PopupPlay)obj.GetComponent("PopupPlay");
    }

    public static void StartGame(int musicID)
    {
        // An unknown music ID returns without showing anything; otherwise the song is stored in
        // Config before the start dialog opens.
        MusicData objMusicData = GameDefine.g_musicList.FindByID(musicID);

        if (objMusicData == null)
        {
            return;
        }

        Config config = Config.instance;
        config.g_curMusicData = objMusicData;

        PopupStartGame popupStart = GetPopupStartGame();
        popupStart.ShowDlg();
    }

    public static PopupStartGame GetPopupStartGame()
    {
        GameObject obj = GameObject.Find("PopupStartGame");

        if (obj == null)
        {
            obj = (GameObject)GameObject.Instantiate(Resources.Load("Common/PrefPopupStartGame", typeof(GameObject)));
            obj.name = "PopupStartGame";
        }

        return (PopupStartGame)obj.GetComponent("PopupStartGame");
    }

    public static void LoadBGImage(GameObject go, int musicID)
    {
        ImageLoader imageLoader = GetImageLoader();
        imageLoader.LoadBGImage(go, musicID);
    }

    public static void LoadRealTimeListImage(GameObject go, int musicID)
    {
        ImageLoader imageLoader = GetImageLoader();
        imageLoader.LoadRealTimeListImage(go, musicID);
    }

    public static void LoadListImage(GameObject go, int musicID)
    {
        ImageLoader imageLoader = GetImageLoader();
        imageLoader.LoadListImage(go, musicID);
    }

    public static ImageLoader GetImageLoader()
    {
        GameObject obj = GameObject.Find("ImageLoader");

        if (obj == null)
        {
            obj = (GameObject)GameObject.Instantiate(Resources.Load("Common/PrefImageLoader", typeof(GameObject)));
        }

        return (ImageLoader)obj.GetComponent("ImageLoader");
    }

    public static PopupNotEnoughMoney GetPopupNotEnoughMoney()
    {
        GameObject obj = GameObject.Find("PopupNotEnoughMoney");

        if (obj == null)
        {
            obj = (GameObject)GameObject.Instantiate(Resources.Load("Common/PrefPopupNotEnoughMoney", typeof(GameObject)));
            obj.name = "PopupNotEnoughMoney";
        }

        return (PopupNotEnoughMoney)obj.GetComponent("PopupNotEnoughMoney");
    }

    public static PopupError GetPopupError()
    {
        GameObject obj = GameObject.Find("PopupError");

        if (obj == null)
        {
            obj = (GameObject)GameObject.Instantiate(Resources.Load("Common/PrefPopupError", typeof(GameObject)));
            obj.name = "PopupError";
        }

        return (PopupError)obj.GetComponent("PopupError");
    }

    public static Keyboard GetKeyBoard()
    {
        GameObject obj = GameObject.Find("KeyBoard");

        if (obj == null)
        {
            obj = (GameObject)GameObject.Instantiate(Resources.Load("Common/PrefKeyboard", typeof(GameObject)));
            obj.name = "KeyBoard";
        }

        return (Keyboard)obj.GetComponent("Keyboard");
    }

    public static void InitTools()
    {
        LOCAL_PATH = Application.persistentDataPath;
    }

    public static int GetCipherNum(int val , int cipher)
    {
        if (cipher < 0)
        {
            return 0;
        }

        // Integer division isolates one decimal place. For 1250 and cipher 2, up = 1250 / 100 = 12
        // and down = (1250 / 1000) × 10 = 10, giving digit 2. Negative values give digits of zero
        // or below.
        int upCipher = (int)Math.Pow(10, cipher);
        int up = val / upCipher;
        int downCipher = (int)Math.Pow(10, cipher + 1);
        int down = (val / downCipher) * 10;

        return up - down;
    }

    public static int GetMaxCipher(int val)
    {
        int retVal = 0;

        // Scans places from the top down and returns the first nonzero one: 1250 gives 3, while 0
        // and single-digit values give 0.
        for (int i = 10; i >= 0; i--)
        {
            int cVal = GetCipherNum(val, i);

            if (cVal != 0)
            {
                retVal = i;
                break;
            }
        }

        return retVal;
    }

    public static bool CheckValidPacket(string strBuffer)
    {
        // A buffer counts as valid only if it contains the fixed marker text somewhere.
        if (strBuffer.IndexOf("O2JAM_WEB") < 0)
        {
            return false;
        }

        return true;
    }

    public static string GetDefaultLocalPath()
    {
        // The first call fills LOCAL_PATH from persistentDataPath; later calls reuse the cached
        // value.
        if (LOCAL_PATH == string.Empty)
        {
            InitTools();
        }

        return LOCAL_PATH;
    }

    public static void Vibrate()
    {
        iPhoneUtils.Vibrate();
    }

    public static string GetGameResourcePath()
    {
        return GetDefaultLocalPath() + "/Game/GameData";
    } 

    public static string GetLocalPath(string subPath)
    {
        // subPath is appended as is, so it needs its own leading separator; backslashes are turned
        // into forward slashes in the resulting URL.
        string localPath = "file://" + GetDefaultLocalPath() + subPath;
        localPath = localPath.Replace("\\", "/");
        return localPath;
    }

    public static System.IO.FileStream SafeOpenFile(string strFile)
    {
        // Forward slashes let CheckDirectory find the folder part. An existing file is then
        // deleted and FileMode.Create opens a new empty one; the caller must close the returned
        // stream.
        strFile = strFile.Replace("\\", "/");

        CheckDirectory(strFile);
        
        if (System.IO.File.Exists(strFile))
        {
            System.IO.File.Delete(strFile);
        }

        return new System.IO.FileStream(strFile, System.IO.FileMode.Create);
    }

    public static void CheckDirectory(string strFile)
    {
        int nPhoneIndex = strFile.LastIndexOf("/");
        int nWindowIndex = strFile.LastIndexOf("\\");

        int nMax = nWindowIndex;

        if (nPhoneIndex > nWindowIndex)
        {
            nMax = nPhoneIndex;
        }

        // The path must contain a separator, because LastIndexOf returns -1 otherwise and
        // Substring would throw. Directory.CreateDirectory returns quietly when the folder already
        // exists, so repeated calls are not an error.
        string strPath = strFile.Substring(0, nMax);

        if (System.IO.File.Exists(strPath) == false)
        {
            System.IO.Directory.CreateDirectory(strPath);
        }
    }

    public static void CreateDirectory(string folder)
    {
        string path = GetDefaultLocalPath() + "/" + folder;

        if (System.IO.File.Exists(path) == false)
        {
            System.IO.Directory.CreateDirectory(path);
        }
    }

    public static Patcher GetPatcher()
    {
        // The patcher and all its children are activated before the component is returned, so it
        // runs again even after PauseNetwork switched it off.
        Activate(GameDefine.g_goPatcher.transform, true);
        return (Patcher)GameDefine.g_goPatcher.GetComponent("Patcher");
    }

    public static HSP GetHSP()
    {
        return g_goHSP.GetComponent<HSP>();
    }

    public static ClientMgr GetClientMgr()
    {
        Activate(GameDefine.g_goClientMgr.transform, true);
        return (ClientMgr)GameDefine.g_goClientMgr.GetComponent("ClientMgr");
    }


    public static void PauseNetwork()
    {
        if (GameDefine.g_goPatcher != null)
        {
            if (GameDefine.g_goPatcher.active == true)
            {
                // The downloader child is switched off before its parent, and ResumeNetwork
                // switches the parent on first. Only objects in the opposite state are touched, so
                // repeated calls change nothing.
                GameDefine.g_goPatcher.transform.FindChild("PatcherDownloader").active = false;
                GameDefine.g_goPatcher.active = false;
            }
        }

        if (GameDefine.g_goClientMgr != null)
        {
            if (GameDefine.g_goClientMgr.active == true)
            {
                GameDefine.g_goClientMgr.transform.FindChild("ClientMgrDownloader").active = false;
                GameDefine.g_goClientMgr.active = false;
            }
        }
    }

    public static void ResumeNetwork()
    {
        if (GameDefine.g_goPatcher != null)
        {
            if (GameDefine.g_goPatcher.active == false)
            {
                GameDefine.g_goPatcher.active = true;
                GameDefine.g_goPatcher.transform.FindChild("PatcherDownloader").active = true;
            }
        }

        if (GameDefine.g_goClientMgr != null)
        {
            if (GameDefine.g_goClientMgr.active == false)
            {
                GameDefine.g_goClientMgr.active = true;
                GameDefine.g_goClientMgr.transform.FindChild("ClientMgrDownloader").active = true;
            }
        }
    }

    public static void ShowWebPage(string strURL)
    {
        Application.OpenURL(strURL);
    }

    public static string GetUDID()
    {
        return iPhoneSettings.uniqueIdentifier;
    }

    public static void ClearMemory()
    {
        GC.Collect();
    }
    
    public static void exeQuit()
    {
        // Killing the process ends the app at once, without Unity's normal quit sequence.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
}
