using UnityEngine;
using System;
using System.Net;
using System.Net.Mail;
using System.Collections;
using DefineEnum;
using Spine;
using Spine.Unity;
using HDModel;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public class Util : MonoBehaviour
{
    public delegate void WaitCompleteDelegate();
    public delegate void CompleteDelegate();
    public delegate void SizeAfterRefreshDelegate();
    private static Util _instance = null;
    public const float resolutionWidth = 720f;
    public const float resolutionHeight = 1280f;

    public float m_fRatioX = (float)Screen.width / resolutionWidth;
    public float m_fRatioY = (float)Screen.height / resolutionHeight;
    public Vector4 ScreenRect;

    public float FixedRatio = ((float)Screen.width / (float)Screen.height) / 0.5625f;
    public float m_fResolutionRatio = 0.5625f;
    public float m_fNGUIRatio = resolutionHeight / Screen.height;

    const int WaitDelegateCount = 100;
    WaitCompleteDelegate[] WaitComplete = new WaitCompleteDelegate[WaitDelegateCount];
    int WaitDelegateTicketNumber = 0;

    public static Util instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Util>();
                if (_instance == null)
                {
                    GameObject container = new GameObject("Util");
                    DontDestroyOnLoad(container);
                    _instance = container.AddComponent<Util>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        ScreenRect = new Vector4((-m_fResolutionRatio), -1.0f, m_fResolutionRatio, 1.0f);
        TempSavePath = Application.temporaryCachePath + "/SaveFileVersion.Data";
        DataSavePath = Application.persistentDataPath + "/SaveFileVersion.Data";
    }

    const int SizeAfterRefreshCount = 10;
    SizeAfterRefreshDelegate[] SizeAfterRefresh = new SizeAfterRefreshDelegate[SizeAfterRefreshCount];
    int SizeAfterRefreshNumber = 0;

    Vector2 ScreenRealSize;

    public event CompleteDelegate Complete;

    void Start()
    {
    }

    public float getResolutionX(float X)
    {
        return (((X) * 0.0015625f) - m_fResolutionRatio) * (FixedRatio);
    }
    public float GetFixedSize(float size)
    {
        return (size / DataManager.instance.ScreenSize.y) * 2;
    }

    public float getResolutionY(float Y)
    {
        return ((Y) * 0.0015625f - 1f);
    }

    public void setPosition(GameObject m_pObject, Vector3 vt)
    {
        m_pObject.transform.localPosition = new Vector3(getResolutionX(vt.x), getResolutionY(vt.y), vt.z);
    }

    public void setScale(GameObject m_pObject, Vector3 vt)
    {
        m_pObject.transform.localScale = (vt) * FixedRatio;
    }

    public float getFieldSize()
    {
        return DataManager.instance.ScreenSize.x / resolutionWidth;
    }

    //! 화면 좌표계를 월드 좌표계로
    public Vector3 UspToUbp(Vector3 vt)
    {
        return new Vector3(vt.x == 0 ? -m_fResolutionRatio : this.getResolutionX(vt.x), vt.y == 0 ? -1 : this.getResolutionY(vt.y), vt.z);
    }

    //! 월드 좌표계를 화면 좌표계로
    public Vector3 UbpToUsp(Vector3 vt)
    {
        return new Vector3(vt.x == 0 ? 0 : (vt.x / m_fResolutionRatio) * (resolutionWidth / 2), vt.y == 0 ? 0 : (vt.y) * 640, vt.z);
    }

    public Vector3 UnityToUserPosition(Vector3 vt)
    {
        if (vt.x >= 0)
            return new Vector3((vt.x + m_fResolutionRatio) * (1 / m_fResolutionRatio) * (resolutionWidth / 2), (vt.y + 1) * 640, vt.z);

        return new Vector3((1 - (Mathf.Abs(vt.x) / ((float)Screen.width / (float)Screen.height))) * (resolutionWidth / 2), (vt.y + 1) * 640, vt.z);
    }

    public Vector3 UserToUnityPosition(Vector3 vt)
    {
        return new Vector3(getResolutionX(vt.x), getResolutionY(vt.y), vt.z);
    }

    public static Vector3 Distance(Vector3 a, Vector3 b)
    {
        var result = Vector3.zero;
        var aX = a.x + 100;
        var bX = b.x + 100;
        var aY = a.y + 100;
        var bY = b.y + 100;

        result.x = aX >= bX ? aX - bX : bX - aX;
        result.y = aY >= bY ? aY - bY : bY - aY;

        return result;
    }

    public Vector3 NguiToUserPosition(Vector3 vt)
    {
        return new Vector3(vt.x + (resolutionWidth / 2), vt.y + (resolutionHeight / 2), vt.z);
    }

    public Vector3 UserToNguiPosition(Vector3 vt)
    {
        return new Vector3(vt.x - (resolutionWidth / 2), vt.y - (resolutionHeight / 2), vt.z);
    }

    public bool isObjectInScreen(GameObject mObject)
    {
        return false;
    }

    public bool isObjectInScreen(GameObject mObject, Collider2D box2d)
    {
        return false;
    }

    public double GetTimePercent(DateTime startTime, double endTime)
    {
        return ((DateTime.UtcNow - startTime).TotalSeconds / endTime);
    }
    public double GetTimePercent(float startTime, double endTime)
    {
        return ((Time.realtimeSinceStartup - startTime) / endTime);
    }


    public IEnumerator MoveToPosition(GameObject MoveObject, Vector2 startPosition, Vector2 endPosition, float mTime)
    {
        float StartTime = Time.realtimeSinceStartup;
        float percent = (float)GetTimePercent(StartTime, mTime);

        Vector2 CulValue = new Vector2(startPosition.x - endPosition.x, startPosition.y - endPosition.y);

        while (percent < 1.0f)
        {
            percent = (float)GetTimePercent(StartTime, mTime);
            if (MoveObject != null)
            {
                MoveObject.transform.localPosition = new Vector2((float)(startPosition.x - (CulValue.x * percent)), (float)(startPosition.y - (CulValue.y * percent)));
            }
            yield return null;
        }
        if (MoveObject != null)
        {
            MoveObject.transform.localPosition = endPosition;
        }

        if (Complete != null)
        {
            Complete();
            Complete = null;
        }
    }

    public IEnumerator MoveToPositionZ(GameObject MoveObject, Vector3 startPosition, Vector3 endPosition, float mTime)
    {
        float StartTime = Time.realtimeSinceStartup;
        float percent = (float)GetTimePercent(StartTime, mTime);

        Vector2 CulValue = new Vector2(startPosition.x - endPosition.x, startPosition.y - endPosition.y);

        while (percent < 1.0f)
        {
            percent = (float)GetTimePercent(StartTime, mTime);
            if (MoveObject != null)
            {
                MoveObject.transform.localPosition = new Vector3((float)(startPosition.x - (CulValue.x * percent)), (float)(startPosition.y - (CulValue.y * percent)), startPosition.z);
            }
            yield return null;
        }
        if (MoveObject != null)
        {
            MoveObject.transform.localPosition = endPosition;
        }

        if (Complete != null)
        {
            Complete();
            Complete = null;
        }
    }

    public IEnumerator ScaleToScale(GameObject MoveObject, Vector2 startScale, Vector2 endScale, float mTime)
    {
        float StartTime = Time.realtimeSinceStartup;
        float percent = (float)GetTimePercent(StartTime, mTime);

        Vector2 CulValue = new Vector2(startScale.x - endScale.x, startScale.y - endScale.y);

        while (percent < 1.0f)
        {
            percent = (float)GetTimePercent(StartTime, mTime);
            if (MoveObject != null)
            {
                MoveObject.transform.localScale = new Vector2((float)(startScale.x - (CulValue.x * percent)), (float)(startScale.y - (CulValue.y * percent)));
            }
            yield return null;
        }
        if (MoveObject != null)
        {
            MoveObject.transform.localScale = endScale;
        }

        if (Complete != null)
        {
            Complete();
            Complete = null;
        }
    }

    #region File Save

    /// <summary>
    /// Save Data path
    /// </summary>
    string TempSavePath = null;
    string DataSavePath = null;
    string LanguageSavePath = null;

    public bool ExistsFileData(string FileName)
    {
        return File.Exists(Application.temporaryCachePath + "/" + FileName);
    }

    public bool ExistsFileDataToDataPath(string FileName)
    {
        return File.Exists(Application.persistentDataPath + "/" + FileName);
    }

    public void FileDelete(string FileName)
    {
        File.Delete(Application.temporaryCachePath + "/" + FileName);
    }

    public void FileDeleteToDataPath(string FileName)
    {
        File.Delete(Application.persistentDataPath + "/" + FileName);
    }

    public void SaveFileData(string FileName, string Contents)
    {
        FileStream fileStream = null;
        BinaryWriter binaryWriter = null;

        try
        {
            fileStream = new FileStream(Application.temporaryCachePath + "/" + FileName, FileMode.Create);
            binaryWriter = new BinaryWriter(fileStream);

        }
        catch (Exception e)
        {
            Debug.Log(e.Message + " : Create file was fail");
            return;
        }

        try
        {
            binaryWriter.Write(Contents);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + " : Create file was fail");
            return;
        }
        finally
        {
            binaryWriter.Close();
            fileStream.Close();
        }
    }
    public void SaveFileVersion(long Version)
    {
        using (FileStream fs = new FileStream(DataSavePath, FileMode.Create))
        {
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                bw.Write(Version);
            }
        }
    }

    public long LoadFileVersion()
    {
        long Version = 0;

        if (File.Exists(DataSavePath))
        {
            using (FileStream fs = new FileStream(DataSavePath, FileMode.Open))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    Version = br.ReadInt64();
                }
            }
        }
        return Version;
    }

    public string LoadFileData(string FlieName)
    {
        if (ExistsFileData(FlieName) == true)
        {
            StringBuilder str = new StringBuilder();

            FileStream fileStream = null;
            BinaryReader binaryReader = null;

            try
            {
                fileStream = new FileStream(Application.temporaryCachePath + "/" + FlieName, FileMode.Open);
                binaryReader = new BinaryReader(fileStream);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + " : Create file was fail");
                return string.Empty;
            }
            try
            {
                str.Append(binaryReader.ReadString());
            }
            catch (Exception e)
            {
                Debug.Log(e.Message + " : Create file was fail");
                return string.Empty;
            }
            finally
            {
                binaryReader.Close();
                fileStream.Close();
            }
            return str.ToString();
        }
        return string.Empty;
    }

    #endregion
    #region Spine Animaiton
    public void PlaySpineAnimation(SkeletonAnimation SAni, string AniName, bool loop, float time = 1.0f)
    {
        if (SAni != null)
        {
            SAni.state.SetAnimation(0, AniName, loop);
            SAni.timeScale = time;
        }
    }

    public void SpineSkinChange(SkeletonAnimation SAni, string skinName)
    {
        SAni.skeleton.SetSkin(skinName);
        SAni.skeleton.SetSlotsToSetupPose();
    }

    public double GetSin(float fHeightDegree, float fStartTime, float fHeightRandSeed, float CycleTime)
    {
        return System.Math.Sin((fHeightDegree * ((Time.realtimeSinceStartup - fStartTime) / CycleTime)) / 180.0 * System.Math.PI) * fHeightRandSeed;
    }

    public double GetSin(float fHeightDegree, float percent, float fHeightRandSeed)
    {
        return System.Math.Sin((fHeightDegree * (percent)) / 180.0 * System.Math.PI) * fHeightRandSeed;
    }
    #endregion
    #region Collision Check
    public bool getRectCollisionCheck(Vector4 rect1, Vector4 rect2)
    {
        // Y values
        if ((rect1.y + rect1.w - 1) < (rect2.y)) // rect1.bottom < rect2.top
            return false;
        if ((rect1.y) > (rect2.y + rect2.w - 1)) // rect1.top > rect2.bottom
            return false;

        // X values
        if ((rect1.x + rect1.z - 1) < (rect2.x)) // rect1.right < rect2.left
            return false;
        if ((rect1.x) > (rect2.x + rect2.z - 1)) // rect1.left > rect2.right
            return false;

        return true;
    }

    public bool getRectCollisionCheckForUnity(Vector4 rect1, Vector4 rect2)
    {
        // Y values
        if (rect1.w < (rect2.y)) // rect1.bottom < rect2.top
            return false;
        if ((rect1.y) > (rect2.w)) // rect1.top > rect2.bottom
            return false;

        // X values
        if ((rect1.z) < (rect2.x)) // rect1.right < rect2.left
            return false;
        if ((rect1.x) > (rect2.z)) // rect1.left > rect2.right
            return false;

        return true;
    }
    #endregion

    public float getAccelRate(float Gap, float Time)
    {
        return Mathf.Pow(Gap, 1.0f / (Time * 60));
    }


    public void WaitAfterCallback(float waitTime, WaitCompleteDelegate del)
    {
        if (WaitDelegateTicketNumber == WaitDelegateCount)
            WaitDelegateTicketNumber = 0;
        WaitComplete[WaitDelegateTicketNumber] = del;
        StartCoroutine(WaitAfterCallback(waitTime, WaitDelegateTicketNumber));
        WaitDelegateTicketNumber++;
    }

    IEnumerator WaitAfterCallback(float waitTime, int ticketNumber)
    {
        float ff = Time.realtimeSinceStartup;
        while (true)
        {
            if ((Time.realtimeSinceStartup - ff) >= waitTime)
                break;
            yield return null;
        }
        if (WaitComplete[ticketNumber] != null)
            WaitComplete[ticketNumber]();
        WaitComplete[ticketNumber] = null;
        yield break;
    }

    public void SizeAfterCallback(int startSize, UIWidget defaultWidget, UISprite prevSprite, float gap, PerfectSizeType sizeType = PerfectSizeType.Long)
    {
        StartCoroutine(SizeAfterCo(startSize, defaultWidget, prevSprite, gap, sizeType));
        SizeAfterRefreshNumber++;
    }

    IEnumerator SizeAfterCo(int startSize, UIWidget defaultWidget, UISprite prevSprite, float gap, PerfectSizeType sizeType)
    {
        float time = 0;
        while (true)
        {
            time += Time.deltaTime;
            if (startSize != defaultWidget.width)
            {
                HDUtil.PerfectRectSetting(defaultWidget, prevSprite, gap, sizeType);
                break;
            }
            else if (time >= 0.02f)
            {
                HDUtil.PerfectRectSetting(defaultWidget, prevSprite, gap, sizeType);
                break;
            }

            yield return null;
        }
    }

    #region 전송관련

    public void SendMail(string mailAddress, string mailDesc)
    {
        MailMessage mail = new MailMessage();

        string OsName = "PC";
#if UNITY_IOS
        OsName = "IOS";
#elif UNITY_ANDROID
        OsName = "Android";
#endif

        string mailContents = string.Format("OS : {0}" + Environment.NewLine + Environment.NewLine + "[ Mail Desc ]" + Environment.NewLine + Environment.NewLine + "{1}", OsName, mailDesc);

        mail.From = new MailAddress("회사계정");

        mail.To.Add(mailAddress);
        mail.Subject = "What";
        mail.Body = mailContents;

        SmtpClient smtp = new SmtpClient("smtp.gmail.com");
        smtp.Port = 587;
        smtp.Credentials = new NetworkCredential("계정메일주소", "비밀번호") as ICredentialsByHost;
        smtp.EnableSsl = true;

        System.Net.ServicePointManager.ServerCertificateValidationCallback = delegate (object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        };

        smtp.Send(mail);
    }
    #endregion

    public string GetUniqueID()
    {

        return DataManager.instance.UniqueID;

    }

    public void CopyFile(string FromFilePath, string ToFilePath)
    {
        try
        {
            if (File.Exists(ToFilePath))
                File.Replace(FromFilePath, ToFilePath, ToFilePath + "_Back");
            else
                File.Move(FromFilePath, ToFilePath);
        }
        catch (Exception)
        {
            ;
        }
    }

    StringBuilder FromPath = new StringBuilder();
    StringBuilder ToPath = new StringBuilder();
    public void CopyFileEx(string FromFilePath, string ToFilePath)
    {
        try
        {
            if (File.Exists(ToFilePath))
            {
                File.Delete(ToFilePath);
                File.Copy(FromFilePath, ToFilePath);
            }
            else
                File.Copy(FromFilePath, ToFilePath);
        }
        catch (Exception)
        {
            ;
        }
    }

    #region 설치된 Apk 체크
    public bool IsAppInstalled(string bundleID)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception e)
        {
            Debug.Log("exception" + e.Message);
        }

        if (launchIntent == null)
            return false;
        return true;
    }
    #endregion
}
