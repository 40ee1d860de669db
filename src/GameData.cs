/*
 * Holds the game's persistent values as properties that read and write ObscuredPrefs directly on
 * every access, with no cached fields. These cover skill levels, volumes, top scores, candy and
 * egg counts, the last reward date and game options. Because nothing is cached, a statement such
 * as candyNumber += 50 does one storage read and one storage write, and a value is saved the
 * moment it is set. Other components reach it by finding the object tagged GamDatMan. The static
 * PlayerPrefsX class beside it packs Vector3s and bool, int, float and string arrays into single
 * plain PlayerPrefs strings and reads them back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameData : MonoBehaviour
{
    #region  Skill Upgrade
    /// <summary>
    /// 磁铁等级
    /// </summary>
    public int magnetCandyLevel
    {
        // Skill levels start at 0 when nothing is saved yet; the setter stores whatever value it
        // gets, with no bound.
        get
        {
            return ObscuredPrefs.GetInt("magnetCandyLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("magnetCandyLevel", value);
        }
    }

    /// <summary>
    /// 糖果袋等级
    /// </summary>
    public int candyBagLevel
    {
        get
        {
            return ObscuredPrefs.GetInt("candyBagLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("candyBagLevel", value);
        }
    }

    /// <summary>
    /// 汽水等级
    /// </summary>
    public int sodaLevel
    {
        get
        {
            return ObscuredPrefs.GetInt("sodaLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("sodaLevel", value);
        }
    }

    /// <summary>
    /// 果冻绿色巧克力豆等级
    /// </summary>
    public int jellyGreenLevel
    {
        get
        {
            return ObscuredPrefs.GetInt("jellyGreenLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("jellyGreenLevel", value);
        }
    }

    /// <summary>
    /// 泡泡糖等级
    /// </summary>
    public int bubbleGumLevel
    {
        get
        {
            return ObscuredPrefs.GetInt("bubbleGumLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("bubbleGumLevel", value);
        }
    }

    /// <summary>
    /// 小鸡等级
    /// </summary>
    public int eggLevel
    {
        get
        {
            return ObscuredPrefs.GetInt("eggLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("eggLevel", value);
        }
    }

    /// <summary>
    /// 火焰等级
    /// </summary>
    public int pitayaLevel
    {
        get
        {
            return ObscuredPrefs.GetInt("pitayaLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("pitayaLevel", value);
        }
    }

    /// <summary>
    /// 苹果等级
    /// </summary>
    public int fruitLevel
    {
        get
        {
            return ObscuredPrefs.GetInt("fruitLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("fruitLevel", value);
        }
    }
    /// <summary>
    /// 存储左技能栏的字符串
    /// </summary>
    public string leftSkillString
    {
        // Defaults to Candybag when nothing has been saved.
        get
        {
            return ObscuredPrefs.GetString("leftSkillString", "Candybag");
        }
        set
        {
            ObscuredPrefs.SetString("leftSkillString", value);
        }
    }

    #endregion

    #region Setting data
    /// <summary>
    /// 音乐音量
    /// </summary>
    public float musicSize
    {
        // Defaults to full volume 1.0; AudioController copies it straight into an AudioSource
        // volume.
        get
        {
            return ObscuredPrefs.GetFloat("musicSize", 1.0f);
        }
        set
        {
            ObscuredPrefs.SetFloat("musicSize", value);
        }
    }

    /// <summary>
    /// 音效总音量
    /// </summary>
    public float audioSize
    {
        // Defaults to 1.0; AudioContoller1 applies 70 percent of it.
        get
        {
            return ObscuredPrefs.GetFloat("audioSize", 1.0f);
        }
        set
        {
            ObscuredPrefs.SetFloat("audioSize", value);
        }
    }
    #endregion

    #region  Ranking Fraction
    /// <summary>
    /// 最高得分
    /// </summary>
    public long highest
    {
        // Scores are stored as longs starting at 0; nothing here keeps highest, secondhigh and
        // thirdhigh in order, and each is written exactly as given.
        get
        {
            return ObscuredPrefs.GetLong("highest", 0);
        }
        set
        {
            ObscuredPrefs.SetLong("highest", value);
        }
    }

    /// <summary>
    /// 次高得分
    /// </summary>
    public long secondhigh
    {
        get
        {
            return ObscuredPrefs.GetLong("secondhigh", 0);
        }
        set
        {
            ObscuredPrefs.SetLong("secondhigh", value);
        }
    }
    /// <summary>
    /// 第三得分
    /// </summary>
    public long thirdhigh
    {
        get
        {
            return ObscuredPrefs.GetLong("thirdhigh", 0);
        }
        set
        {
            ObscuredPrefs.SetLong("thirdhigh", value);
        }
    }
    /// <summary>
    /// 当前得分
    /// </summary>
    public long currenthigh
    {
        get
        {
            return ObscuredPrefs.GetLong("currenthigh", 0);
        }
        set
        {
            ObscuredPrefs.SetLong("currenthigh", value);
        }
    }
    #endregion

    #region  Everyday gift level

    /// <summary>
    /// 糖果数量
    /// </summary>
    public int candyNumber
    {
        get
        {
            // A new player starts with 360; daily-bonus tang prizes are added to this value.
            return ObscuredPrefs.GetInt("candyNumber", 360);
        }
        set
        {
            ObscuredPrefs.SetInt("candyNumber", value);
        }
    }

    /// <summary>
    /// 复活卡数量
    /// </summary>
    public int easterEggsNumber
    {
        get
        {
            // A new player starts with 5; daily-bonus fuhuo prizes are added to this value.
            return ObscuredPrefs.GetInt("easterEggsNumber", 5);
        }
        set
        {
            ObscuredPrefs.SetInt("easterEggsNumber", value);
        }
    }

    /// <summary>
    /// 领取礼品的最近一次的时间
    /// </summary>
    public string[] TheLasttimeToReceiveRewards
    {
        get
        {
            // Stored as one semicolon-joined string. The default of four semicolons splits into
            // five empty strings, so indexes 0 to 2 exist before any reward has been saved.
            string arr = ObscuredPrefs.GetString("theLasttimeToReceiveRewards", ";;;;");

            Debug.Log(ObscuredPrefs.GetString("theLasttimeToReceiveRewards", ";;;;"));
            return arr.Split(';');
        }
        set
        {
            // Each element is followed by ';', so {year, month, day, empty} is saved as
            // "year;month;day;;" and reads back as five parts, the last two empty.
            string returnvalue = string.Empty;
            for (int index = 0; index < value.Length; index++)
            {
                returnvalue = returnvalue + value[index] + ";";
            }
            ObscuredPrefs.SetString("theLasttimeToReceiveRewards", returnvalue);
        }


    }
    #endregion

    #region  Receive Rewards Num level

    public int ReceiveRewardsNum
    {

        get
        {
            // Counter that starts at 0 when nothing is saved.
            return ObscuredPrefs.GetInt("receiveRewardsNum", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("receiveRewardsNum", value);
        }
    }
    #endregion

    #region  Background Circule
    /// <summary>
    /// 土壤背景存储
    /// </summary>
    public int BackgroundCirculeNum
    {
        get
        {
            // The storage key is CirculeNum, not the property name, so existing saves are found
            // only under that key.
            return ObscuredPrefs.GetInt("CirculeNum", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("CirculeNum", value);
        }
    }
    /// <summary>
    /// 游戏模式
    /// </summary>
    public int GameLevel
    {
        get
        {
            // Starts at 0 when nothing is saved.
            return ObscuredPrefs.GetInt("GameLevel", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("GameLevel", value);
        }
    }
    #endregion


    /// <summary>
    /// 付费去广告
    /// </summary>
    public bool RemoveAdd
    {
        // False by default, so ads run until it is set true; AdMobController checks it before
        // loading or showing an interstitial.
        get { return ObscuredPrefs.GetBool("RemoveAdd", false); }
        set { ObscuredPrefs.SetBool("RemoveAdd", value); }
    }
}

/// <summary>
/// Works on plain PlayerPrefs, not ObscuredPrefs, so values written here are separate from the
/// GameData store.
/// </summary>
public static class PlayerPrefsX
{
    /// <summary>
    /// SetVector3
    /// </summary>
    /// <returns>return true if success</returns>
    public static bool SetVector3(string key, Vector3 vector)
    {
        // Saved as a three-item float array; for example (1, 2, 3) becomes "1|2|3".
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    /// <summary>
    /// Get Vector3
    /// </summary>
    /// <returns>Vector3.zero if key does not exist</returns>
    public static Vector3 GetVector3(string key)
    {
        float[] floatArray = GetFloatArray(key);
        // A missing key yields an empty array and so Vector3.zero; any items beyond the third are
        // ignored.
        if (floatArray.Length < 3)
            return Vector3.zero;

        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }

    /// <summary>
    /// SetBoolArray
    /// </summary>
    /// <returns>return true if success</returns>
    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array writes nothing and returns false, so a later read still sees the old
        // value or no key.
        if (boolArray.Length == 0)
            return false;

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // Items are joined with '|' and no trailing separator; {true, false} is stored as
        // "True|False", which Convert.ToBoolean parses back.
        for (int i = 0; i < boolArray.Length - 1; ++i)
        {
            builder.Append(boolArray[i]).Append("|");
        }
        builder.Append(boolArray[boolArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch (System.Exception)
        {
            // Any exception thrown while storing is caught and reported as false.
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// GetBoolArray
    /// </summary>
    /// <returns>If key does not exist, an empty array</returns>
    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split('|');
            bool[] boolArray = new bool[stringArray.Length];
            for (int i = 0; i < stringArray.Length; ++i)
            {
                // An item that is not True or False makes Convert.ToBoolean throw, and nothing
                // here catches it.
                boolArray[i] = System.Convert.ToBoolean(stringArray[i]);
            }

            return boolArray;
        }
        else
        {
            return new bool[0];
        }
    }

    /// <summary>
    /// GetBoolArray
    /// </summary>
    /// <param name="defaultValue">Default value</param>
    /// <param name="defaultSize">Default array size</param>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        // When the key exists, the saved length is used and defaultSize is ignored.
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }
        else
        {
            bool[] boolArray = new bool[defaultSize];
            for (int i = 0; i < defaultSize; ++i)
            {
                boolArray[i] = defaultValue;
            }

            return boolArray;
        }
    }

    /// <summary>
    /// SetIntArray
    /// </summary>
    /// <returns>return true if success</returns>
    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
            return false;

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < intArray.Length - 1; ++i)
        {
            builder.Append(intArray[i]).Append("|");
        }
        builder.Append(intArray[intArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch (System.Exception)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// GetIntArray
    /// </summary>
    /// <returns>If key does not exist, an empty array</returns>
    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split('|');
            int[] intArray = new int[stringArray.Length];
            for (int i = 0; i < stringArray.Length; ++i)
            {
                // A non-numeric item throws from Convert.ToInt32.
                intArray[i] = System.Convert.ToInt32(stringArray[i]);
            }

            return intArray;
        }
        else
        {
            return new int[0];
        }
    }

    /// <summary>
    /// GetIntArray
    /// </summary>
    /// <param name="defaultValue">Default value</param>
    /// <param name="defaultSize">Default array size</param>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }
        else
        {
            int[] intArray = new int[defaultSize];
            for (int i = 0; i < defaultSize; ++i)
            {
                intArray[i] = defaultValue;
            }

            return intArray;
        }
    }

    /// <summary>
    /// SetFloatArray
    /// </summary>
    /// <returns>return true if success</returns>
    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
            return false;

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; ++i)
        {
            builder.Append(floatArray[i]).Append("|");
        }
        builder.Append(floatArray[floatArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, builder.ToString());
        }
        catch (System.Exception)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// GetFloatArray
    /// </summary>
    /// <returns>If key does not exist, an empty array</returns>
    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string[] stringArray = PlayerPrefs.GetString(key).Split('|');
            float[] floatArray = new float[stringArray.Length];
            for (int i = 0; i < stringArray.Length; ++i)
            {
                // StringBuilder.Append and Convert.ToSingle both format and parse with the current
                // culture's number format.
                floatArray[i] = System.Convert.ToSingle(stringArray[i]);
            }

            return floatArray;
        }
        else
        {
            return new float[0];
        }
    }

    /// <summary>
    /// GetFloatArray
    /// </summary>
    /// <param name="defaultValue">Default value</param>
    /// <param name="defaultSize">Default array size</param>
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }
        else
        {
            float[] floatArray = new float[defaultSize];
            for (int i = 0; i < defaultSize; ++i)
            {
                floatArray[i] = defaultValue;
            }

            return floatArray;
        }
    }

    /// <summary>
    /// SetStringArray
    /// </summary>
    /// <returns>return true if success</returns>
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0)
            return false;

        try
        {
            // Items are joined without escaping, so an item that contains the separator reads back
            // as several items.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (System.Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// SetStringArray
    /// </summary>
    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Uses newline as the separator, matching the one-argument GetStringArray.
        if (!SetStringArray(key, '\n', stringArray))
            return false;

        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Splitting an empty stored string gives one empty item, not an empty array.
            return PlayerPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split('\n');
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        else
        {
            string[] stringArray = new string[defaultSize];
            for (int i = 0; i < defaultSize; ++i)
            {
                stringArray[i] = defaultValue;
            }

            return stringArray;
        }
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        // Uses newline as the separator, as SetStringArray without a separator does.
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }
} 
